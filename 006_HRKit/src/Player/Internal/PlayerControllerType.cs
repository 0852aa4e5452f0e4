namespace HRKit.Player.Internal {

    /// <summary>
    /// The player's controllers under the names each part uses. One role, one value:
    /// 0 the single-screen camera (hand held): Camera, Handle, HANDLE, All_In_One_Handheld, Ray;
    /// 1 the head (gyroscope) gaze: Gyroscope, Head, HEAD, VR, Spot, Float, MULTIPLE_HEAD, Mouse;
    /// 2 the tracked AR cursor: Eyes, Virtual2D, HEAD_CURSOR, Cursor;
    /// 3 the Bluetooth pad: Peripheral, Pad, HAND, NoInteractable, BluetoothHandle.
    /// </summary>
    public enum PlayerControllerType {
        Camera = 0, Handle = 0, HANDLE = 0, All_In_One_Handheld = 0, Ray = 0,
        Gyroscope = 1, Head = 1, HEAD = 1, VR = 1, Spot = 1, Float = 1, MULTIPLE_HEAD = 1, Mouse = 1,
        Eyes = 2, Virtual2D = 2, HEAD_CURSOR = 2, Cursor = 2,
        Peripheral = 3, Pad = 3, HAND = 3, NoInteractable = 3, BluetoothHandle = 3
    }
} // HRKit.Player.Internal
