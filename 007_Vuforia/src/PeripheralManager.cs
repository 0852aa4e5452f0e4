/*
 * Connects a peripheral input layer (PeripheralMain) and the player's connect manager to reactive
 * Unity state. Device registration, commands and scan or connect requests go out to those layers.
 * Connection-state reports come back through Invoke under the "Peripheral State" key; they are
 * logged and passed to PeripheralStateCallback, which registers the device and records or clears
 * the selection. Start links each key property's value 1 to its event and turns the direction
 * vector into a direction type. Awake runs Init before Start subscribes to peripheralEnabled, and
 * the static buttons list only exists once Start has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using HRKit.Player.Internal;
using UniRx;

public class PeripheralManager : MonoBehaviour
{
    public bool debugInfo = false;

    /// <summary>
    /// Static list of the ten key properties, created and filled in Start. ResetDefault depends on
    /// it, and a later instance's Start replaces it.
    /// </summary>
    public static List<IntReactiveProperty> buttons { get; private set; }
    /// <summary>
    /// Each key starts at -1. Only the value 1 raises the matching keyNEvent, and ResetDefault puts
    /// every key back to -1.
    /// </summary>
    public IntReactiveProperty key1 = new IntReactiveProperty(-1);
    public IntReactiveProperty key2 = new IntReactiveProperty(-1);
    public IntReactiveProperty key3 = new IntReactiveProperty(-1);
    public IntReactiveProperty key4 = new IntReactiveProperty(-1);
    public IntReactiveProperty key5 = new IntReactiveProperty(-1);
    public IntReactiveProperty key6 = new IntReactiveProperty(-1);
    public IntReactiveProperty key7 = new IntReactiveProperty(-1);
    public IntReactiveProperty key8 = new IntReactiveProperty(-1);
    public IntReactiveProperty key9 = new IntReactiveProperty(-1);
    public IntReactiveProperty key10 = new IntReactiveProperty(-1);

    /// <summary>
    /// Every change to this vector runs InputDirectinStateChange, which writes directionType: 1
    /// left, 2 right, 3 up, 4 down, 0 none.
    /// </summary>
    public Vector2ReactiveProperty directionValue = new Vector2ReactiveProperty(new Vector2(0, 0));
    public IntReactiveProperty directionType = new IntReactiveProperty(0);
    public BoolReactiveProperty padInteractable = new BoolReactiveProperty(false);

    public event Action key1Event;
    public event Action key2Event;
    public event Action key3Event;
    public event Action key4Event;
    public event Action key5Event;
    public event Action key6Event;
    public event Action key7Event;
    public event Action key8Event;
    public event Action key9Event;
    public event Action key10Event;

    /// <summary>
    /// Left and right use a strict less-than test, while up and down use less-or-equal. An exact
    /// diagonal such as (1,1) is 45° from both right and up, so it becomes up (3), and (-1,-1)
    /// becomes down (4).
    /// </summary>
    private const float activeDirectionAngle = 45f;
    /// <summary>
    /// Time in seconds before an unchanged direction type is sent again.
    /// </summary>
    private const float activeSameDirectionInterval = 0.3f;

    /// <summary>
    /// The last type that was sent and the realtimeSinceStartup when it was sent, used by the
    /// repeat check in InputDirectinStateChange.
    /// </summary>
    private int saveDirectionTypeInt = 0;
    private float saveDirectionChangeTime = 0;

    public const string PERIPHERAL_STATE = "Peripheral State";

    public void ClearDevicesTemp()
    {
        PeripheralMain.ClearDevicesTemp();
    }

    public void RigisterDevice(string configPath)
    {
        PeripheralMain.LoadDeviceConfig(configPath);
    }

    public void UnrigisterDevice(string deviceName)
    {
        Debug.Log("Disconncect " + deviceName);
        PeripheralMain.RemoveDevice(deviceName);
    }

    /// <summary>
    /// The message is split on '_' and only the first two pieces are used, so "a_b_c" sends "a" and
    /// "b". A message without '_' has no second piece, and messages[1] then throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void UpdateCommand(string message)
    {
        var messages = message.Split('_');
        PeripheralMain.ProcessCommand(messages[0], messages[1]);
    }

    public enum PerperalActionType
    {
        Scanning,
        Connect,
    }

    /// <summary>
    /// For Connect, values[0] is read with "as string", so a value that is not a string is passed
    /// on as null.
    /// </summary>
    public void PerperalAction(PerperalActionType actionType, params object[] values)
    {
        switch (actionType)
        {
            case PerperalActionType.Scanning:
                PlayerManager.Instance.connectManager.PeripheralScan();
                break;
            case PerperalActionType.Connect:
                PlayerManager.Instance.connectManager.PeripheralSelect(values[0] as string);
                break;
        }
    }

    public event PeripheralState peripheralStateEvent;
    public delegate void PeripheralState(int state, params string[] messages);

    /// <summary>
    /// For PERIPHERAL_STATE, values[0] must be a boxed int because of the cast. values[1] may be
    /// null, which gives an empty array, or any IEnumerable, whose items are turned into strings
    /// with ToString. Every other key is ignored.
    /// </summary>
    public void Invoke(string key, params object[] values)
    {
        switch (key)
        {
            case PERIPHERAL_STATE:
                var messages = new List<string>();
                if (values[1] != null)
                    messages.AddRange(((IEnumerable)values[1]).Cast<object>().Select(x => x.ToString()));
                if (peripheralStateEvent != null)
                    peripheralStateEvent((int)values[0], messages.ToArray());
                break;
        }
    }

    /// <summary>
    /// Registers the device config first, then stores the raw message and config path as the
    /// current selection.
    /// </summary>
    public void Select(string rawMessage, string configPath)
    {
        Debug.LogFormat("选择蓝牙: {0} 配置路径: {1}", rawMessage, configPath);
        RigisterDevice(configPath);
        PlayerManager.Instance.selectDeviceRecording.SetRecording(rawMessage, configPath);
    }

    public void ResetDefault()
    {
        buttons.ForEach((key) => key.Value = -1);
    }

    /// <summary>
    /// Sends a state query only when a raw message is saved and its recorded peripheral type is in
    /// peripheralTypes. The return value only says whether the query was sent.
    /// </summary>
    public bool CheckPheripheralState(PlayerControllerPeripheralType[] peripheralTypes)
    {
        var savedRawMesseage = PlayerManager.Instance.selectDeviceRecording.rawMessage;
        if (!string.IsNullOrEmpty(savedRawMesseage) && peripheralTypes.Contains(PlayerManager.Instance.selectDeviceRecording.peripheralType))
        {
            Debug.Log("获取蓝牙状态");
            PlayerManager.Instance.connectManager.PeripheralState(savedRawMesseage);
            return true;
        }
        return false;
    }

    void Awake()
    {
        PeripheralMain.Init();
    }

    void Start()
    {
        // Copies the enabled flag from the peripheral layer into padInteractable.
        PeripheralMain.peripheralEnabled.Subscribe(__ => padInteractable.Value = __);
        PlayerManager.Instance.settingManager.closeEvent += ClearDevicesTemp;
        // The logging handler is added before PeripheralStateCallback, so each state is logged
        // before it is acted on. When messages are present, they are joined with a trailing '|'
        // after each one.
        peripheralStateEvent += (int state, string[] messages) =>
        {
            if (messages.Length > 0)
            {
                var message = string.Empty;
                foreach (var t in messages)
                {
                    message += t + "|";
                }
                Debug.LogFormat("外设状态: {0}\nMessage: {1}", (Peripheral.PeripheralState)state, message);

            }
            else
                Debug.LogFormat("外设状态: {0}", (Peripheral.PeripheralState)state);
        };
        peripheralStateEvent += PeripheralStateCallback;
        PlayerManager.Instance.connectManager.RigisterPeripheralCallback();
        // The list follows the order key1 to key10, so index i holds key(i+1).
        buttons = new List<IntReactiveProperty>();
        buttons.Add(key1);
        buttons.Add(key2);
        buttons.Add(key3);
        buttons.Add(key4);
        buttons.Add(key5);
        buttons.Add(key6);
        buttons.Add(key7);
        buttons.Add(key8);
        buttons.Add(key9);
        buttons.Add(key10);
        // A ReactiveProperty passes on only changed values and sends its current value when
        // subscribed. The starting -1 therefore raises nothing, and a key held at 1 raises its
        // event once until its value leaves 1 and comes back.
        key1.Subscribe((int state) => { if (state == 1) if (key1Event != null) key1Event(); });
        key2.Subscribe((int state) => { if (state == 1) if (key2Event != null) key2Event(); });
        key3.Subscribe((int state) => { if (state == 1) if (key3Event != null) key3Event(); });
        key4.Subscribe((int state) => { if (state == 1) if (key4Event != null) key4Event(); });
        key5.Subscribe((int state) => { if (state == 1) if (key5Event != null) key5Event(); });
        key6.Subscribe((int state) => { if (state == 1) if (key6Event != null) key6Event(); });
        key7.Subscribe((int state) => { if (state == 1) if (key7Event != null) key7Event(); });
        key8.Subscribe((int state) => { if (state == 1) if (key8Event != null) key8Event(); });
        key9.Subscribe((int state) => { if (state == 1) if (key9Event != null) key9Event(); });
        key10.Subscribe((int state) => { if (state == 1) if (key10Event != null) key10Event(); });

        directionValue.Subscribe(InputDirectinStateChange);

        // These log subscriptions are added after the event subscriptions, so each key's event
        // runs before its log line.
        if (debugInfo)
        {
            key1.Subscribe(__ => Debug.Log("Key1 " + __));
            key2.Subscribe(__ => Debug.Log("Key2 " + __));
            key3.Subscribe(__ => Debug.Log("Key3 " + __));
            key4.Subscribe(__ => Debug.Log("Key4 " + __));
            key5.Subscribe(__ => Debug.Log("Key5 " + __));
            key6.Subscribe(__ => Debug.Log("Key6 " + __));
            key7.Subscribe(__ => Debug.Log("Key7 " + __));
            key8.Subscribe(__ => Debug.Log("Key8 " + __));
            key9.Subscribe(__ => Debug.Log("Key9 " + __));
            key10.Subscribe(__ => Debug.Log("Key10 " + __));
            directionValue.Subscribe(__ => Debug.Log("Direction " + __));
            directionType.Subscribe(__ => Debug.Log("Direction Type " + __));
        }
    }

    /// <summary>
    /// For Connected and Reconnected, messages[0] is the raw device message and messages[1] the
    /// config path. For Disconnect, messages[0] is the device name to remove.
    /// </summary>
    private void PeripheralStateCallback(int state, string[] messages)
    {
        switch ((Peripheral.PeripheralState)state)
        {
            case Peripheral.PeripheralState.NoConnect:
                PlayerManager.Instance.selectDeviceRecording.Reset();
                break;
            case Peripheral.PeripheralState.Connected:
                Select(messages[0], messages[1]);
                break;
            case Peripheral.PeripheralState.Disconnect:
                UnrigisterDevice(messages[0]);
                PlayerManager.Instance.selectDeviceRecording.Reset();
                break;
            case Peripheral.PeripheralState.Reconnected:
                Select(messages[0], messages[1]);
                break;
        }
    }

    private void InputDirectinStateChange(Vector2 padDirection)
    {
        var directionTypeInt = 0;

        var up = Vector2.Angle(Vector2.up, padDirection);
        var down = Vector2.Angle(Vector2.down, padDirection);
        var left = Vector2.Angle(Vector2.left, padDirection);
        var right = Vector2.Angle(Vector2.right, padDirection);

        if (left < activeDirectionAngle)
        {
            directionTypeInt = 1;
        }
        else if (right < activeDirectionAngle)
        {
            directionTypeInt = 2;
        }
        else if (up <= activeDirectionAngle)
        {
            directionTypeInt = 3;
        }
        else if (down <= activeDirectionAngle)
        {
            directionTypeInt = 4;
        }
        else if (padDirection.x == 0 && padDirection.y == 0)
        {
            directionTypeInt = 0;
        }

        // A new type is sent at once. The same type is sent again only after more than 0.3 s.
        // Example: right (2) is sent at t=1.0; another right vector at t=1.2 is dropped; one at
        // t=1.35 is sent and starts a new 0.3 s window.
        if (saveDirectionTypeInt == directionTypeInt)
        {
            if (Time.realtimeSinceStartup - saveDirectionChangeTime > activeSameDirectionInterval)
            {
                ChangeDirectionType(directionTypeInt);
            }
        }
        else
        {
            ChangeDirectionType(directionTypeInt);
        }
    }

    private void ChangeDirectionType(int directionTypeInt)
    {
        saveDirectionChangeTime = Time.realtimeSinceStartup;
        saveDirectionTypeInt = directionTypeInt;
        // The notify is forced so a repeated type still reaches subscribers, because a plain Value
        // set would not report an unchanged value.
        directionType.SetValueAndForceNotify(directionTypeInt);
    }
}
