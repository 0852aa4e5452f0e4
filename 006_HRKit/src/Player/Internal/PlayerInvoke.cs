/*
 * Acts as a string-keyed switchboard between the kit's host and its public API. Invoke is the
 * inbound side: the host sends a key plus boxed arguments, and it routes them to PlayerUtils,
 * PlayerControl or the PlayerData objects, or it creates and resets that data. InvokeInternal is
 * the outbound side: PlayerUtils calls it, and it unpacks the arguments into the matching static
 * event the host subscribes to, so without a subscriber most requests do nothing. PLAYER_DATA_INIT
 * must arrive before any media, cursor or camera key.
 */
using System;
using UnityEngine;

namespace HRKit.Player.Internal {

    public class PlayerInvoke {
        /// <summary>
        /// These are internal, so code outside this assembly must pass the same literal text to
        /// Invoke, and changing a value breaks such callers; within each switch the keys must stay
        /// distinct, or the duplicate case labels fail to compile.
        /// </summary>
        internal const string PLAYER_START = "HR_Player_Start_Message";
        internal const string PLAYER_ESCAPE = "HR_Player_Escape_Message";
        internal const string PLAYER_RESET = "HR_Player_Reset_Message";
        internal const string ACTION1 = "HR_Pad_Control_Action1";
        internal const string ACTION2 = "HR_Pad_Control_Action2";
        internal const string ACTION3 = "HR_Pad_Control_Action3";
        internal const string ACTION4 = "HR_Pad_Control_Action4";
        internal const string ACTION5 = "HR_Pad_Control_Action5";
        internal const string ACTION6 = "HR_Pad_Control_Action6";
        internal const string ACTION7 = "HR_Pad_Control_Action7";
        internal const string ACTION8 = "HR_Pad_Control_Action8";
        internal const string ACTION9 = "HR_Pad_Control_Action9";
        internal const string ACTION10 = "HR_Pad_Control_Action10";
        internal const string AXIS_VALUE = "HR_Pad_Control_Axis_Value";
        internal const string AXIS_TYPE = "HR_Pad_Control_Axis_Type";
        internal const string PAD_INTERACTABLE = "HR_Pad_Control_Interactable";
        internal const string PERPHERAL_INIT = "Perpheral_Init";
        internal const string PERPHERAL_RESET_DEFAULT = "Perpheral_Reset_Default";
        internal const string SCREEN_MODE = "HR_Screen_Mode";
        internal const string CONTROLLER_TYPE = "HR_Controller_Type";
        internal const string PACKAGE_PATH = "HR_Package_Path";
        internal const string EVENT_DATA = "HR_Event_Data";
        internal const string CURSOR_ENABLED = "HR_Cursor_Enalbed";
        internal const string CURSOR_CLICK = "HR_Cursor_Click";
        internal const string CURSOR_WORLD_POSITION = "HR_Cursor_World_Position";
        internal const string CURSOR_SCREEN_POSITION = "HR_Cursor_Screen_Position";
        internal const string CAMERA_DIRECTION = "HR_Camera_Direction";
        internal const string SET_AS_HRUI = "Set As HRUI";
        internal const string ACTIVE_CURSOR = "Active Cursor";
        internal const string CONTAIN_CURSOR = "Contain Cursor";
        internal const string ADD_CURSOR = "Add Cursor";
        internal const string ENTRANCE_SCENE = "Entrance Scene";
        internal const string LOAD_SCENE = "Load Scene";
        internal const string LOAD_PREFAB = "Load Prefab";
        internal const string LOAD_PREFABS = "Load Prefabs";
        internal const string LOAD_RESOURCE = "Load Resrouce";
        internal const string LOAD_RESOURCES = "Load Resrouces";
        internal const string MARK_AS_DONT_DESTROY = "Mark As Dont Destroy";
        internal const string EYE_AIM = "Eye Aim";
        internal const string SETTING_PANEL_VISIBLE = "Setting Panel Visible";
        internal const string PLAYER_DATA_INIT = "Player Data Init";
        internal const string PLAYER_DATA_RESET_DEFAULT = "Player Data Reset Default";

        /// <summary>
        /// Keys that read values[0] throw IndexOutOfRangeException when called with no arguments;
        /// the peripheral keys ignore values and pass null, and the lifecycle keys pass only the
        /// key.
        /// </summary>
        public static void Invoke(string key, params object[] values) {
            switch (key) {
                case PLAYER_START:
                case PLAYER_ESCAPE:
                case PLAYER_RESET:
                    PlayerUtils.InvokeInternal(key);
                    break;
                case ACTION1:
                case ACTION2:
                case ACTION3:
                case ACTION4:
                case ACTION5:
                case ACTION6:
                case ACTION7:
                case ACTION8:
                case ACTION9:
                case ACTION10:
                case AXIS_VALUE:
                case AXIS_TYPE:
                case PAD_INTERACTABLE:
                    PlayerControl.InvokeInternal(key, values[0]);
                    break;
                case PERPHERAL_INIT:
                case PERPHERAL_RESET_DEFAULT:
                    PlayerControl.InvokeInternal(key, null);
                    break;
                case SCREEN_MODE:
                case CONTROLLER_TYPE:
                case PACKAGE_PATH:
                case EVENT_DATA:
                    // PlayerData.mediaPlayerData, cursorData and cameraData are null until
                    // PLAYER_DATA_INIT, so these three branches throw NullReferenceException if
                    // used before it.
                    PlayerData.mediaPlayerData.InvokeInternal(key, values[0]);
                    break;
                case CURSOR_ENABLED:
                case CURSOR_CLICK:
                case CURSOR_WORLD_POSITION:
                case CURSOR_SCREEN_POSITION:
                    PlayerData.cursorData.InvokeInternal(key, values[0]);
                    break;
                case CAMERA_DIRECTION:
                    PlayerData.cameraData.InvokeInternal(key, values[0]);
                    break;
                case PLAYER_DATA_INIT:
                    // Needs three arguments, in the order Init takes them: center object, UI
                    // container, then the dont-destroy container; the as casts turn an argument of
                    // the wrong type into null rather than throwing.
                    PlayerData.Init(values[0] as GameObject, values[1] as GameObject, values[2] as GameObject);
                    break;
                case PLAYER_DATA_RESET_DEFAULT:
                    // Resets the existing data in place, so it also requires an earlier
                    // PLAYER_DATA_INIT.
                    PlayerData.ResetDefault();
                    break;
                default:
                    Debug.LogErrorFormat("KEY{0} Error", key);
                    break;
            }
        }

        /// <summary>
        /// Returns null for every key except CONTAIN_CURSOR and ADD_CURSOR, which return a boxed
        /// bool because PlayerUtils unboxes their result. Arguments must sit at the positions the
        /// matching event expects; the as casts yield null on a type mismatch, while the bool and
        /// enum casts throw.
        /// </summary>
        internal static object InvokeInternal(string key, params object[] values) {
            object returnResult = null;

            switch (key) {
                case SET_AS_HRUI:
                    if (setAsHRUIEvent != null)
                        setAsHRUIEvent(values[0] as GameObject, (bool)values[1]);
                    break;
                case ACTIVE_CURSOR:
                    if (activeCursorEvent != null)
                        activeCursorEvent(values[0] as string);
                    break;
                case CONTAIN_CURSOR:
                    // With no handler the cursor is reported as present; with several handlers,
                    // invoking the Func returns only the last handler's answer.
                    returnResult = cursorContainEvent == null ? true : cursorContainEvent(values[0] as string);
                    break;
                case ADD_CURSOR:
                    // With no handler, adding reports failure, which is the opposite default from
                    // CONTAIN_CURSOR.
                    returnResult = addCursorEvent == null ? false : addCursorEvent(values[0] as string, values[1] as GameObject, values[2] as GameObject, values[3] as GameObject);
                    break;
                case ENTRANCE_SCENE:
                    if (entranceSceneEvent != null)
                        entranceSceneEvent(values[0] as string);
                    break;
                // Both callbacks are passed through as given, including null when LoadScene's
                // defaults are used; the flag is unboxed, so it must be a real bool.
                case LOAD_SCENE:
                    if (loadSceneEvent != null)
                        loadSceneEvent(values[0] as string, values[1] as Action, values[2] as Action, (bool)values[3]);
                    break;
                case LOAD_PREFAB:
                    if (loadPrefabEvent != null)
                        loadPrefabEvent(values[0] as string, values[1] as Action<UnityEngine.Object>);
                    break;
                case LOAD_PREFABS:
                    if (loadPrefabsEvent != null)
                        loadPrefabsEvent(values[0] as string[], values[1] as Action<UnityEngine.Object[]>);
                    break;
                case LOAD_RESOURCE:
                    if (loadResourceEvent != null)
                        loadResourceEvent(values[0] as string, values[1] as Action<UnityEngine.Object>);
                    break;
                case LOAD_RESOURCES:
                    if (loadResourcesEvent != null)
                        loadResourcesEvent(values[0] as string[], values[1] as Action<UnityEngine.Object[]>);
                    break;
                // MarkAsDontDestroy has already rejected a null object before this point.
                case MARK_AS_DONT_DESTROY:
                    if (markDontDestroyEvent != null)
                        markDontDestroyEvent(values[0] as GameObject, (DontDestroyType)values[1], (bool)values[2]);
                    break;
                // The direct cast throws InvalidCastException for an argument that is not
                // EyesAimData, unlike the as casts in other branches; SetEyesAim rejects null
                // before this point.
                case EYE_AIM:
                    if (eyesAimEvent != null)
                        eyesAimEvent((EyesAimData)values[0]);
                    break;
                case SETTING_PANEL_VISIBLE:
                    if (settingPanelVisibleEvent != null)
                        settingPanelVisibleEvent((bool)values[0]);
                    break;
                default:
                    Debug.LogErrorFormat("Internal Invoke KEY{0} Error", key);
                    break;
            }

            return returnResult;
        }

        /// <summary>
        /// The host assigns these handlers; they are static, so a subscription lasts until it is
        /// removed.
        /// </summary>
        public static event Action<GameObject, bool> setAsHRUIEvent;
        public static event Action<string> activeCursorEvent;
        public static event Func<string, bool> cursorContainEvent;
        public static event Func<string, GameObject, GameObject, GameObject, bool> addCursorEvent;
        public static event Action<string> entranceSceneEvent;
        public static event Action<string, Action, Action, bool> loadSceneEvent;
        public static event Action<string, Action<UnityEngine.Object>> loadPrefabEvent;
        public static event Action<string[], Action<UnityEngine.Object[]>> loadPrefabsEvent;
        public static event Action<string, Action<UnityEngine.Object>> loadResourceEvent;
        public static event Action<string[], Action<UnityEngine.Object[]>> loadResourcesEvent;
        public static event Action<GameObject, DontDestroyType, bool> markDontDestroyEvent;
        public static event Action<EyesAimData> eyesAimEvent;
        public static event Action<bool> settingPanelVisibleEvent;
    } // PlayerInvoke
} // HRKit.Player.Internal
