/// <summary>
/// Interface pages; NONE is 0, and the others number upward from 1.
/// </summary>
public enum PageType
{
    NONE = 0,
    HomePage,
    SecondaryPage,
    History,
    Favorite,
    LocalFile,
}
