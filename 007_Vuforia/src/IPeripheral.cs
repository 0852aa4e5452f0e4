/// <summary>
/// Peripheral calls: register callbacks, start and stop scanning, select a device and query its
/// state.
/// </summary>
public interface IPeripheral {
    void internal_RigisterPeripheralCallback();

    void internal_PeripheralScan();

    void internal_PeripheralSelect(string deviceName);

    void internal_PeripheralState(string deviceName);

    void internal_PeripheralScanStop();
}
