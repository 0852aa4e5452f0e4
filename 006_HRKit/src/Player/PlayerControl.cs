/*
 * Holds the pad controller's input state as static properties and turns each incoming value into
 * events for game code. PlayerInvoke.Invoke forwards boxed values here through InvokeInternal,
 * which unboxes them into the property setters; each setter stores the value and decides which
 * events fire. The ten action buttons share one scheme: -1 means no input yet, 1 raises a
 * dedicated press event, and every other value only reports the state. Init and ResetDefault both
 * restore defaults without raising events, and ResetDefault also drops the state and axis
 * subscribers.
 */
using System;
using HRKit.Player.Internal;
using UnityEngine;

namespace HRKit.Player {

    public class PlayerControl {
        /// <summary>
        /// Action1按钮状态
        /// </summary>
        public static int action1State {
            get {
                return m_action1State;
            }
            // Stores every value, even a repeat, so sending 1 three times fires action1 three
            // times. A value of -1 is stored silently; for any other value the press event (only
            // on 1) runs before the state event. For example, values 1, 0, -1 give action1 once
            // and action1StateEvent with 1, then 0.
            private set {
                m_action1State = value;
                if (value != -1) {
                    if (value == 1 && action1 != null) { action1(); }
                    if (action1StateEvent != null) { action1StateEvent(value); }
                }
            }
        }
        /// <summary>
        /// Raised only when the state is set to 1; ResetDefault leaves these press subscribers in
        /// place.
        /// </summary>
        public static event Action action1;
        /// <summary>
        /// Receives every state other than -1, including repeats; ResetDefault clears it.
        /// </summary>
        public static event Action<int> action1StateEvent;

        /// <summary>
        /// Action2按钮状态
        /// </summary>
        public static int action2State {
            get {
                return m_action2State;
            }
            // Same rules as action1State: every value is stored, -1 raises nothing, and 1 raises
            // action2 before action2StateEvent.
            private set {
                m_action2State = value;
                if (value != -1) {
                    if (value == 1 && action2 != null) { action2(); }
                    if (action2StateEvent != null) { action2StateEvent(value); }
                }
            }
        }
        public static event Action action2;
        public static event Action<int> action2StateEvent;

        /// <summary>
        /// Action3按钮状态
        /// </summary>
        public static int action3State {
            get {
                return m_action3State;
            }
            // Same rules as action1State: every value is stored, -1 raises nothing, and 1 raises
            // action3 before action3StateEvent.
            private set {
                m_action3State = value;
                if (value != -1) {
                    if (value == 1 && action3 != null) { action3(); }
                    if (action3StateEvent != null) { action3StateEvent(value); }
                }
            }
        }
        public static event Action action3;
        public static event Action<int> action3StateEvent;

        /// <summary>
        /// Action4按钮状态
        /// </summary>
        public static int action4State {
            get {
                return m_action4State;
            }
            // Same rules as action1State: every value is stored, -1 raises nothing, and 1 raises
            // action4 before action4StateEvent.
            private set {
                m_action4State = value;
                if (value != -1) {
                    if (value == 1 && action4 != null) { action4(); }
                    if (action4StateEvent != null) { action4StateEvent(value); }
                }
            }
        }
        public static event Action action4;
        public static event Action<int> action4StateEvent;

        /// <summary>
        /// Action5按钮状态
        /// </summary>
        public static int action5State {
            get {
                return m_action5State;
            }
            // Same rules as action1State: every value is stored, -1 raises nothing, and 1 raises
            // action5 before action5StateEvent.
            private set {
                m_action5State = value;
                if (value != -1) {
                    if (value == 1 && action5 != null) { action5(); }
                    if (action5StateEvent != null) { action5StateEvent(value); }
                }
            }
        }
        public static event Action action5;
        public static event Action<int> action5StateEvent;

        /// <summary>
        /// Action6按钮状态
        /// </summary>
        public static int action6State {
            get {
                return m_action6State;
            }
            // Same rules as action1State: every value is stored, -1 raises nothing, and 1 raises
            // action6 before action6StateEvent.
            private set {
                m_action6State = value;
                if (value != -1) {
                    if (value == 1 && action6 != null) { action6(); }
                    if (action6StateEvent != null) { action6StateEvent(value); }
                }
            }
        }
        public static event Action action6;
        public static event Action<int> action6StateEvent;

        /// <summary>
        /// Action7按钮状态
        /// </summary>
        public static int action7State {
            get {
                return m_action7State;
            }
            // Same rules as action1State: every value is stored, -1 raises nothing, and 1 raises
            // action7 before action7StateEvent.
            private set {
                m_action7State = value;
                if (value != -1) {
                    if (value == 1 && action7 != null) { action7(); }
                    if (action7StateEvent != null) { action7StateEvent(value); }
                }
            }
        }
        public static event Action action7;
        public static event Action<int> action7StateEvent;

        /// <summary>
        /// Action8按钮状态
        /// </summary>
        public static int action8State {
            get {
                return m_action8State;
            }
            // Same rules as action1State: every value is stored, -1 raises nothing, and 1 raises
            // action8 before action8StateEvent.
            private set {
                m_action8State = value;
                if (value != -1) {
                    if (value == 1 && action8 != null) { action8(); }
                    if (action8StateEvent != null) { action8StateEvent(value); }
                }
            }
        }
        public static event Action action8;
        public static event Action<int> action8StateEvent;

        /// <summary>
        /// Action9按钮状态
        /// </summary>
        public static int action9State {
            get {
                return m_action9State;
            }
            // Same rules as action1State: every value is stored, -1 raises nothing, and 1 raises
            // action9 before action9StateEvent.
            private set {
                m_action9State = value;
                if (value != -1) {
                    if (value == 1 && action9 != null) { action9(); }
                    if (action9StateEvent != null) { action9StateEvent(value); }
                }
            }
        }
        public static event Action action9;
        public static event Action<int> action9StateEvent;

        /// <summary>
        /// Action10按钮状态
        /// </summary>
        public static int action10State {
            get {
                return m_action10State;
            }
            // Same rules as action1State: every value is stored, -1 raises nothing, and 1 raises
            // action10 before action10StateEvent.
            private set {
                m_action10State = value;
                if (value != -1) {
                    if (value == 1 && action10 != null) { action10(); }
                    if (action10StateEvent != null) { action10StateEvent(value); }
                }
            }
        }
        public static event Action action10;
        public static event Action<int> action10StateEvent;

        public static Vector2 actionAxisValue {
            get {
                return m_actionAxisValue;
            }
            private set {
                // Only a changed value is reported, using Unity's approximate Vector2 comparison,
                // so a stick held still produces no further events.
                if (value != m_actionAxisValue) {
                    m_actionAxisValue = value;
                    if (padAxisValue != null) { padAxisValue(value); }
                }
            }
        }
        public static event Action<Vector2> padAxisValue;

        public static int actionAxisType {
            get {
                return m_actionAxisType;
            }
            private set {
                // Unlike the axis value, every type is stored and reported even when repeated,
                // except -1, which is stored silently; Reset puts 0 here, not -1.
                m_actionAxisType = value;
                if (value != -1 && padAxisType != null) { padAxisType(value); }
            }
        }
        public static event Action<int> padAxisType;

        /// <summary>
        /// 操纵杆是否有效
        /// </summary>
        public static bool padInteractable {
            get {
                return m_padInteractable;
            }
            private set {
                // Reported only on change, so after a reset to false, a first false from the host
                // raises nothing.
                if (m_padInteractable != value) {
                    m_padInteractable = value;
                    if (padInteractableStateChange != null) {
                        padInteractableStateChange(value);
                    }
                }
            }
        }
        public static event Action<bool> padInteractableStateChange;

        /// <summary>
        /// Each action state reads -1 after Init or ResetDefault until the host sends a value.
        /// </summary>
        private static int m_action1State;
        private static int m_action2State;
        private static int m_action3State;
        private static int m_action4State;
        private static int m_action5State;
        private static int m_action6State;
        private static int m_action7State;
        private static int m_action8State;
        private static int m_action9State;
        private static int m_action10State;
        private static bool m_padInteractable;
        private static int m_actionAxisType;
        private static Vector2 m_actionAxisValue;

        /// <summary>
        /// Only restores field defaults; subscriptions made before Init survive.
        /// </summary>
        internal static void Init() {
            Reset();
        }

        /// <summary>
        /// Clears the ten state events and both axis events before restoring defaults; the press
        /// events and padInteractableStateChange keep their subscribers.
        /// </summary>
        internal static void ResetDefault() {
            action1StateEvent = null;
            action2StateEvent = null;
            action3StateEvent = null;
            action4StateEvent = null;
            action5StateEvent = null;
            action6StateEvent = null;
            action7StateEvent = null;
            action8StateEvent = null;
            action9StateEvent = null;
            action10StateEvent = null;
            padAxisValue = null;
            padAxisType = null;
            Reset();
        }

        /// <summary>
        /// Unboxing needs the exact boxed type: an action state sent as a long or a float throws
        /// InvalidCastException, and null throws NullReferenceException; unknown keys are only
        /// logged.
        /// </summary>
        internal static void InvokeInternal(string key, object value) {
            switch (key) {
                case PlayerInvoke.ACTION1:
                    action1State = (int)value;
                    break;
                case PlayerInvoke.ACTION2:
                    action2State = (int)value;
                    break;
                case PlayerInvoke.ACTION3:
                    action3State = (int)value;
                    break;
                case PlayerInvoke.ACTION4:
                    action4State = (int)value;
                    break;
                case PlayerInvoke.ACTION5:
                    action5State = (int)value;
                    break;
                case PlayerInvoke.ACTION6:
                    action6State = (int)value;
                    break;
                case PlayerInvoke.ACTION7:
                    action7State = (int)value;
                    break;
                case PlayerInvoke.ACTION8:
                    action8State = (int)value;
                    break;
                case PlayerInvoke.ACTION9:
                    action9State = (int)value;
                    break;
                case PlayerInvoke.ACTION10:
                    action10State = (int)value;
                    break;
                case PlayerInvoke.AXIS_VALUE:
                    actionAxisValue = (Vector2)value;
                    break;
                case PlayerInvoke.AXIS_TYPE:
                    actionAxisType = (int)value;
                    break;
                case PlayerInvoke.PAD_INTERACTABLE:
                    padInteractable = (bool)value;
                    break;
                case PlayerInvoke.PERPHERAL_INIT:
                    Init();
                    break;
                case PlayerInvoke.PERPHERAL_RESET_DEFAULT:
                    ResetDefault();
                    break;
                default:
                    Debug.LogErrorFormat("KEY{0} Error", key);
                    break;
            }
        }

        /// <summary>
        /// Writes the backing fields rather than the properties, so no event fires during a reset.
        /// </summary>
        private static void Reset() {
            m_action1State = -1;
            m_action2State = -1;
            m_action3State = -1;
            m_action4State = -1;
            m_action5State = -1;
            m_action6State = -1;
            m_action7State = -1;
            m_action8State = -1;
            m_action9State = -1;
            m_action10State = -1;
            m_actionAxisType = 0;
            m_actionAxisValue = Vector2.zero;
            m_padInteractable = false;
        }
    } // PlayerControl
} // HRKit.Player
