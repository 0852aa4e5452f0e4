/// <summary>
/// Media kinds: video, 360° video and model; NONE is the default value.
/// </summary>
public enum MediaType
{
    NONE,
    Video,
    Model,
    _360Video,
}
