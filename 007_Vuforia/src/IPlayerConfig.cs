/// <summary>
/// Player settings: reads and writes AR and peripheral availability, and reads the language type.
/// </summary>
public interface IPlayerConfig {
    bool internal_GetARUseable();

    void internal_SetARUseable(bool useabled);

    int internal_GetLanguageType();

    bool internal_GetPeripheralUseable();

    void internal_SetPeripheralUseable(bool useabled);
}
