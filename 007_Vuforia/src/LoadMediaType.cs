/// <summary>
/// Where media is loaded from: local storage or the network.
/// </summary>
public enum LoadMediaType
{
    Local,
    Net,
}
