/*
 * Tracks the cursor's enabled flag, pressed flag, world position and screen position, which arrive
 * as boxed values through InvokeInternal from PlayerInvoke. Each property setter ignores repeats
 * and otherwise passes the whole object to PlayerData's cursor change event, so listeners read the
 * current state rather than a delta. Releasing a press also raises PlayerData's click event first.
 * The constructor and ResetDefault write the fields directly and notify no one.
 */
using UnityEngine;

namespace HRKit.Player.Internal {

    public class CursorData {

        public bool cursorEnabled {
            get {
                return m_cursorEnabled;
            }
            private set {
                if (m_cursorEnabled != value) {
                    m_cursorEnabled = value;
                    PlayerData.UpdateCursorData();
                }
            }
        }

        public bool cursorClick {
            get {
                return m_cursorClick;
            }
            private set {
                if (m_cursorClick != value) {
                    // The click event fires on the true-to-false edge and before the field
                    // changes, so a click handler still reads cursorClick as true; a press and
                    // release (false, true, false) gives two cursor change notifications and one
                    // click.
                    if (m_cursorClick && value == false) {//点击结束
                        PlayerData.UpdateCursorClick();
                    }
                    m_cursorClick = value;
                    PlayerData.UpdateCursorData();
                }
            }
        }

        public Vector3 worldPosition {
            get {
                return m_worldPosition;
            }
            private set {
                if (m_worldPosition != value) {
                    m_worldPosition = value;
                    PlayerData.UpdateCursorData();
                }
            }
        }

        public Vector2 screenPosition {
            get {
                return m_screenPosition;
            }
            private set {
                if (m_screenPosition != value) {
                    m_screenPosition = value;
                    PlayerData.UpdateCursorData();
                }
            }
        }

        private bool m_cursorEnabled;
        private bool m_cursorClick;
        private Vector3 m_worldPosition;
        private Vector2 m_screenPosition;

        public CursorData() {
            m_cursorEnabled = false;
            m_cursorClick = false;
            m_worldPosition = Vector3.zero;
            m_screenPosition = Vector2.zero;
        }

        public void ResetDefault() {
            m_cursorEnabled = false;
            m_cursorClick = false;
            m_worldPosition = Vector3.zero;
            m_screenPosition = Vector2.zero;
        }

        /// <summary>
        /// A value of the wrong boxed type throws InvalidCastException, and null for any of these
        /// value types throws NullReferenceException on unboxing; unknown keys are only logged.
        /// </summary>
        internal void InvokeInternal(string key, object value) {
            switch (key) {
                case PlayerInvoke.CURSOR_ENABLED:
                    cursorEnabled = (bool)value;
                    break;
                case PlayerInvoke.CURSOR_CLICK:
                    cursorClick = (bool)value;
                    break;
                case PlayerInvoke.CURSOR_WORLD_POSITION:
                    worldPosition = (Vector3)value;
                    break;
                case PlayerInvoke.CURSOR_SCREEN_POSITION:
                    screenPosition = (Vector2)value;
                    break;
                default:
                    Debug.LogErrorFormat("KEY{0} Error", key);
                    break;
            }
        }

        public override string ToString() {
            return "cursorEnabled " + cursorEnabled + "\ncursorClick "
            + cursorClick + "\nworldPosition " + worldPosition + "\nscreenPosition" + screenPosition;
        }
    } // CursorData
} // HRKit.Player.Internal
