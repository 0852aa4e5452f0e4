namespace HRKit.Player.Internal {

    /// <summary>
    /// Peripheral kinds; a device's name begins with its kind ("SuperAR_1").
    /// </summary>
    public enum PlayerControllerPeripheralType {
        None = 0,
        NONE = None,
        SuperAR
    }
} // HRKit.Player.Internal
