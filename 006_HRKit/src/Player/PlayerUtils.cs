/*
 * Public API for requests the hosting player carries out: cursor management, scene and asset
 * loading, UI marking and the eye aim. Each method packs its arguments in the order
 * PlayerInvoke.InvokeInternal expects and relies on whoever subscribed to the matching
 * PlayerInvoke event; with no subscriber the call does nothing. In the reverse direction,
 * InvokeInternal here receives start, escape and reset notices from PlayerInvoke.Invoke and raises
 * playerStart and playerEscape.
 */
using System;
using HRKit.Player.Internal;
using UnityEngine;

namespace HRKit.Player {
    public class PlayerUtils {
        public static event Action playerStart;
        public static event Action playerEscape;

        public static void SetAsHRUI(GameObject target, bool adaptationCamera) {
            if (target == null) {
                // Throws ArgumentException, not ArgumentNullException, with the parameter name as
                // its message; SetEyesAim and MarkAsDontDestroy do the same.
                throw new ArgumentException("target");
            }
            PlayerInvoke.InvokeInternal(PlayerInvoke.SET_AS_HRUI, target, adaptationCamera);
        }

        /// <summary>
        /// 添加准星
        /// </summary>
        /// <param name="cursorName">准星名称</param>
        /// <param name="normalCursor">常态准星</param>
        /// <param name="downCursor">按下状态</param>
        /// <param name="cursorClickParticle">点击准星粒子</param>
        public static bool AddCursor(string cursorName, GameObject normalCursor, GameObject downCursor, GameObject cursorClickParticle) {
            // Returns false when no host handler is subscribed; the cast to bool relies on
            // InvokeInternal returning a boxed bool for this key in both of its outcomes.
            return (bool)PlayerInvoke.InvokeInternal(PlayerInvoke.ADD_CURSOR, cursorName, normalCursor, downCursor, cursorClickParticle);
        }

        /// <summary>
        /// 激活准星
        /// </summary>
        /// <param name="cursorName">准星名称CursorConst中定义</param>
        public static void ActiveCursor(string cursorName) {
            PlayerInvoke.InvokeInternal(PlayerInvoke.ACTIVE_CURSOR, cursorName);
        }

        /// <summary>
        /// 是否存在某准星
        /// </summary>
        /// <returns>Whether the cursor exists.</returns>
        /// <param name="cursorName">Cursor name.</param>
        public static bool ContainCursor(string cursorName) {
            // Returns true when no host handler is subscribed, so without a host every cursor is
            // reported as present.
            return (bool)PlayerInvoke.InvokeInternal(PlayerInvoke.CONTAIN_CURSOR, cursorName);
        }

        /// <summary>
        /// The callbacks are forwarded untouched, null included; what they and the flag do is up to
        /// the host's loadSceneEvent handler.
        /// </summary>
        public static void LoadScene(string sceneName, Action loadComplete = null, Action entranceScene = null, bool autoEntranceScene = true) {
            PlayerInvoke.InvokeInternal(PlayerInvoke.LOAD_SCENE, sceneName, loadComplete, entranceScene, autoEntranceScene);
        }

        public static void LoadPrefab(string assetName, Action<UnityEngine.Object> func) {
            PlayerInvoke.InvokeInternal(PlayerInvoke.LOAD_PREFAB, assetName, func);
        }

        /// <summary>
        /// The array overloads use separate keys and events from the single-asset ones, so the host
        /// must subscribe to both.
        /// </summary>
        public static void LoadPrefab(string[] assetNames, Action<UnityEngine.Object[]> func) {
            PlayerInvoke.InvokeInternal(PlayerInvoke.LOAD_PREFABS, assetNames, func);
        }

        public static void LoadResource(string assetName, Action<UnityEngine.Object> func) {
            PlayerInvoke.InvokeInternal(PlayerInvoke.LOAD_RESOURCE, assetName, func);
        }

        public static void LoadResource(string[] assetNames, Action<UnityEngine.Object[]> func) {
            PlayerInvoke.InvokeInternal(PlayerInvoke.LOAD_RESOURCES, assetNames, func);
        }

        public static void EntranceScene(string sceneName) {
            PlayerInvoke.InvokeInternal(PlayerInvoke.ENTRANCE_SCENE, sceneName);
        }

        public static void MarkAsDontDestroy(UnityEngine.GameObject obj, DontDestroyType dontDestroyType = DontDestroyType.Normal, bool dontDestroy = true) {
            if (obj == null) {
                throw new ArgumentException("obj");
            }
            PlayerInvoke.InvokeInternal(PlayerInvoke.MARK_AS_DONT_DESTROY, obj, dontDestroyType, dontDestroy);
        }

        public static void SetEyesAim(EyesAimData eyesAimData) {
            if (eyesAimData == null) {
                throw new ArgumentException("eyesAimData");
            }
            PlayerInvoke.InvokeInternal(PlayerInvoke.EYE_AIM, eyesAimData);
        }

        public static void SettingPanelVisible(bool visible) {
            PlayerInvoke.InvokeInternal(PlayerInvoke.SETTING_PANEL_VISIBLE, visible);
        }

        internal static void InvokeInternal(string key) {
            switch (key) {
                case PlayerInvoke.PLAYER_START:
                    if (playerStart != null)
                        playerStart();
                    break;
                case PlayerInvoke.PLAYER_ESCAPE:
                    if (playerEscape != null)
                        playerEscape();
                    break;
                case PlayerInvoke.PLAYER_RESET:
                    // Drops every playerStart and playerEscape subscriber by assigning null, which
                    // an event allows only inside its declaring class.
                    playerStart = null;
                    playerEscape = null;
                    break;
                default:
                    Debug.LogErrorFormat("KEY{0} Error", key);
                    break;
            }
        }
    } // PlayerUtils
} // HRKit.Player
