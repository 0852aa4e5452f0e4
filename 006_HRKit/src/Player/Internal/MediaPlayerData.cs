/*
 * Keeps the player's screen mode, controller type, package path and current pointer event data,
 * plus three scene objects supplied at construction. Values arrive through InvokeInternal. Screen
 * mode and controller type notify PlayerData's media player change event only when they differ.
 * Event data notifies the cursor change event instead, and package path is stored without any
 * notification. The three GameObjects are fixed once constructed, since their setters are private
 * and nothing else writes them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace HRKit.Player.Internal {

    public class MediaPlayerData {

        public int screenMode {
            get {
                return m_screenMode;
            }
            private set {
                if (m_screenMode != value) {
                    m_screenMode = value;
                    PlayerData.UpdateMediaPlayerData();
                }
            }
        }

        public PlayerControllerType controllerType {
            get {
                return m_controllerType;
            }
            private set {
                if (m_controllerType != value) {
                    m_controllerType = value;
                    PlayerData.UpdateMediaPlayerData();
                }
            }
        }

        public GameObject centerObject {
            get;
            private set;
        }

        public GameObject uiContainer {
            get;
            private set;
        }

        public GameObject dontDestroyContainer {
            get;
            private set;
        }

        public PointerEventData eventData {
            get {
                return m_eventData;
            }
            private set {
                // PointerEventData is compared by reference here, so resending the same instance
                // after changing its contents notifies nobody.
                if (m_eventData != value) {
                    m_eventData = value;
                    PlayerData.UpdateCursorData();
                }
            }
        }

        public string packagePath {
            private set;
            get;
        }

        private int m_screenMode;
        private PlayerControllerType m_controllerType;
        private PointerEventData m_eventData;

        /// <summary>
        /// Starts with screen mode 0, controller type HANDLE, an empty package path and no event
        /// data; none of these defaults raise events.
        /// </summary>
        public MediaPlayerData(GameObject centerObject, GameObject uiContainer, GameObject dontDestroyContainer) {
            m_screenMode = 0;
            this.centerObject = centerObject;
            this.uiContainer = uiContainer;
            this.dontDestroyContainer = dontDestroyContainer;
            packagePath = "";
            m_controllerType = PlayerControllerType.HANDLE;
            m_eventData = null;
        }

        public void ResetDefault() {
        }

        /// <summary>
        /// The int and enum unboxing casts throw on null or on a mismatched type, while the string
        /// and PointerEventData casts accept null and store it; unknown keys are only logged.
        /// </summary>
        internal void InvokeInternal(string key, object value) {
            switch (key) {
                case PlayerInvoke.SCREEN_MODE:
                    screenMode = (int)value;
                    break;
                case PlayerInvoke.CONTROLLER_TYPE:
                    controllerType = (PlayerControllerType)value;
                    break;
                case PlayerInvoke.PACKAGE_PATH:
                    packagePath = (string)value;
                    break;
                case PlayerInvoke.EVENT_DATA:
                    eventData = (PointerEventData)value;
                    break;
                default:
                    Debug.LogErrorFormat("KEY{0} Error", key);
                    break;
            }
        }

        public override string ToString() {
            return "screenMode " + m_screenMode + "\ncontrollerType "
            + m_controllerType + "\ncenterObject " + centerObject.name + "\npackagePath" + packagePath + "\neventData " + eventData;
        }
    } // MediaPlayerData
} // HRKit.Player.Internal
