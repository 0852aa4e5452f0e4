/// <summary>
/// Holds the string and integer constants shared across the player: the two model file extensions,
/// the name of the parameters JSON file, two negative integer ids and tag names. It also holds the
/// keys for player start, escape and reset messages, ten numbered pad actions plus pad axis and
/// interactable values, and peripheral and player-data init and reset. Further keys cover screen
/// mode, controller type, package path, event data, cursor state and positions, camera direction,
/// and peripheral handle fire, back and home page. Because these are const, each value is copied
/// into its callers at compile time.
/// </summary>
public static class ConstData
{
    public const string OBJ = ".obj";
    public const string FBX = ".fbx";

    public const string PARAMETER_FILE_NAME = "Parameters.json";

    public const int LOCAL_FILE_ID = -99999;
    public const int CLOUMN_ID = -999999;
    public const string DONT_DESTROY_TAG_NAME = "Extension Dont Destroy";
    public const string UNTAGGED = "Untagged";

    public const string PLAYER_START = "HR_Player_Start_Message";
    public const string PLAYER_ESCAPE = "HR_Player_Escape_Message";
    public const string PLAYER_RESET = "HR_Player_Reset_Message";

    public const string ACTION1 = "HR_Pad_Control_Action1";
    public const string ACTION2 = "HR_Pad_Control_Action2";
    public const string ACTION3 = "HR_Pad_Control_Action3";
    public const string ACTION4 = "HR_Pad_Control_Action4";
    public const string ACTION5 = "HR_Pad_Control_Action5";
    public const string ACTION6 = "HR_Pad_Control_Action6";
    public const string ACTION7 = "HR_Pad_Control_Action7";
    public const string ACTION8 = "HR_Pad_Control_Action8";
    public const string ACTION9 = "HR_Pad_Control_Action9";
    public const string ACTION10 = "HR_Pad_Control_Action10";
    public const string AXIS_VALUE = "HR_Pad_Control_Axis_Value";
    public const string AXIS_TYPE = "HR_Pad_Control_Axis_Type";
    public const string PAD_INTERACTABLE = "HR_Pad_Control_Interactable";

    public const string PERPHERAL_INIT = "Perpheral_Init";
    public const string PERPHERAL_RESET_DEFAULT = "Perpheral_Reset_Default";

    public const string SCREEN_MODE = "HR_Screen_Mode";
    public const string CONTROLLER_TYPE = "HR_Controller_Type";
    public const string PACKAGE_PATH = "HR_Package_Path";
    public const string EVENT_DATA = "HR_Event_Data";
    public const string CURSOR_ENABLED = "HR_Cursor_Enalbed";
    public const string CURSOR_CLICK = "HR_Cursor_Click";
    public const string CURSOR_WORLD_POSITION = "HR_Cursor_World_Position";
    public const string CURSOR_SCREEN_POSITION = "HR_Cursor_Screen_Position";
    public const string CAMERA_DIRECTION = "HR_Camera_Direction";

    public const string PLAYER_DATA_INIT = "Player Data Init";
    public const string PLAYER_DATA_RESET_DEFAULT = "Player Data Reset Default";

    public const string FILE_UPDATE_PACKAGE_NAME = "com.landano.rihaoar.file";
    public const string PERIPHERAL_CONNECT_PACKAGE_NAME = "com.landano.rihaoar.file";
    public const string PERIPHERAL_HANDLE_FIRE = "Peripheral Handle Fire";
    public const string PERIPHERAL_HANDLE_BACK = "Peripheral Handle Back";
    public const string PERIPHERAL_HANDLE_HOMEPAGE = "Peripheral Handle Home Page";
}
