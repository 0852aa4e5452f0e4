/// <summary>
/// Version check outcome: NONE, or the player or source version being too low or too high.
/// </summary>
public enum VersionError
{
    NONE,
    Player_Version_Lower,
    Player_Version_Higher,
    Source_Version_Lower,
    Source_Version_Higher
}
