namespace HRKit.Player {

    /// <summary>
    /// How PlayerUtils.MarkAsDontDestroy keeps an object: the player reparents CAMERA_CROSS, UI_CROSS
    /// and CENTER; every type marks the object with the tag that scene changes spare.
    /// </summary>
    public enum DontDestroyType {
        Normal,
        Always,
        NotSameUI,
        Scene,
        CAMERA_CROSS,
        UI_CROSS,
        CENTER
    }
} // HRKit.Player
