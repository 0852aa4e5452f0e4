/// <summary>
/// Source formats a model can come from: FBX, OBJ or HRPACKAGE.
/// </summary>
public enum ModelSourceExtension
{
    FBX,
    OBJ,
    HRPACKAGE,
}
