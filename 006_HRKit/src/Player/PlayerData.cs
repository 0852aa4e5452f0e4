/*
 * Owns the single cursor, camera and media player data objects and the events that report their
 * changes. PlayerInvoke's PLAYER_DATA_INIT creates them through Init. The data objects then call
 * the Update methods from their setters, and these pass the whole object to subscribers. Before
 * Init the three accessors return null.
 */
using System;
using HRKit.Player.Internal;
using UnityEngine;

namespace HRKit.Player {

    public class PlayerData {

        public static CursorData cursorData {
            get {
                return m_cursorData;
            }
        }

        public static CameraData cameraData {
            get {
                return m_cameraData;
            }
        }

        public static MediaPlayerData mediaPlayerData {
            get {
                return m_mediaPlayerData;
            }
        }

        public static event Action<CursorData> cursorDataChange;

        public static event Action<CameraData> cameraDataChange;

        public static event Action<MediaPlayerData> mediaPlayerDataChange;

        /// <summary>
        /// Raised by CursorData when a press is released, before that release's cursor change
        /// event.
        /// </summary>
        public static event Action cursorClick;

        private static CursorData m_cursorData;
        private static CameraData m_cameraData;
        private static MediaPlayerData m_mediaPlayerData;

        /// <summary>
        /// Each call builds new objects, so references taken earlier keep pointing at the old data,
        /// while event subscribers are kept.
        /// </summary>
        internal static void Init(GameObject centerObject, GameObject uiContainer, GameObject dontDestroyContainer) {
            m_cursorData = new CursorData();
            m_cameraData = new CameraData();
            m_mediaPlayerData = new MediaPlayerData(centerObject, uiContainer, dontDestroyContainer);
        }

        /// <summary>
        /// Calls into each object, so it throws NullReferenceException if Init has not run.
        /// </summary>
        internal static void ResetDefault() {
            m_cursorData.ResetDefault();
            m_cameraData.ResetDefault();
            m_mediaPlayerData.ResetDefault();
        }

        internal static void UpdateCursorData() {
            if (cursorDataChange != null)
                cursorDataChange(m_cursorData);
        }

        internal static void UpdateCameraData() {
            if (cameraDataChange != null)
                cameraDataChange(m_cameraData);
        }

        internal static void UpdateMediaPlayerData() {
            if (mediaPlayerDataChange != null)
                mediaPlayerDataChange(m_mediaPlayerData);
        }

        internal static void UpdateCursorClick() {
            if (cursorClick != null) {
                cursorClick();
            }
        }
    } // PlayerData
} // HRKit.Player
