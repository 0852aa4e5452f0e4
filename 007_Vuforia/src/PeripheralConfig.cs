/// <summary>
/// Serializable shapes of a peripheral config: a named device holds keys, and each key holds a
/// handle, a type and command message/value pairs.
/// </summary>
[System.Serializable]
public class PeripheralDevice
{
    public string deviceName;

    public PeripheralKey[] keys;
}
[System.Serializable]
public class PeripheralKey
{
    public string handle;
    public PeripheralKeyType keyType;
    public PeripheralCommand[] commands;
}
[System.Serializable]
public class PeripheralCommand
{
    public string commandMessage;
    public string commandValue;
}
