/*
 * Holds the camera's facing direction for the player and raises PlayerData's camera change event
 * whenever an incoming value differs from the stored one; PlayerInvoke feeds it values through
 * InvokeInternal.
 */
using UnityEngine;

namespace HRKit.Player.Internal {

    public class CameraData {

        public Vector3 cameraDirection {
            get {
                return m_cameraDirection;
            }
            private set {
                // Unity's Vector3 inequality is approximate, so a nearly identical direction is
                // dropped without notifying anyone.
                if (m_cameraDirection != value) {
                    m_cameraDirection = value;
                    PlayerData.UpdateCameraData();
                }
            }
        }

        private Vector3 m_cameraDirection;

        public CameraData() {
            m_cameraDirection = Vector3.zero;
        }

        public void ResetDefault() {
            // Writes the field directly, so listeners are not told about the reset.
            m_cameraDirection = Vector3.zero;
        }

        internal void InvokeInternal(string key, object value) {
            if (key == PlayerInvoke.CAMERA_DIRECTION) {
                cameraDirection = (Vector3)value;
            } else {
                Debug.LogErrorFormat("KEY{0} Error", key);
            }
        }

        public override string ToString() {
            return "cameraDirection " + cameraDirection;
        }
    } // CameraData
} // HRKit.Player.Internal
