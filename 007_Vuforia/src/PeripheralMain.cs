/*
 * Static registry that turns raw peripheral messages into player input. JSON config files become
 * PeripheralDevice entries in devices. Adding one fires addDeviceEvent, whose handler from Init
 * builds the actions table of command message to target: button targets share
 * PeripheralManager.buttons properties, and each device gets one pad target under kPadKeyName.
 * ProcessCommand routes incoming messages through that table, and KeyByHandle hands out the button
 * property for a handle. Init must run before devices are added, or nothing is bound; the pad
 * range is static and shared by every device.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniRx;
using UnityEngine;

public static class PeripheralMain
{
    /// <summary>
    /// 蓝牙手柄启动
    /// </summary>
    public static BoolReactiveProperty peripheralEnabled = new BoolReactiveProperty(false);
    /// <summary>
    /// 连接蓝牙设备的字典信息
    /// </summary>
    public static Dictionary<string, PeripheralDevice> devices = new Dictionary<string, PeripheralDevice>();
    /// <summary>
    /// 设备指令注册
    /// 第一层:
    /// 设备名---(第二层)指令
    /// </summary>
    private static Dictionary<string, Dictionary<string, IPeripheralTarget>> actions = new Dictionary<string, Dictionary<string, IPeripheralTarget>>();
    public static event System.Action<PeripheralDevice> addDeviceEvent;
    public static event System.Action<string> removeDeviceEvent;
    /// <summary>
    /// 初始化
    /// </summary>
    public static void Init()
    {
        // Each Init call subscribes another pair of handlers, so calling it twice binds every
        // device twice and logs duplicate-command errors.
        addDeviceEvent += (PeripheralDevice device) =>
        {
            Debug.LogFormat("添加设备\"{0}\"", device.deviceName);
            BindingAction(device);
            if (!peripheralEnabled.Value)
            {
                peripheralEnabled.Value = true;
            }
        };
        removeDeviceEvent += (string deviceName) =>
        {
            Debug.LogFormat("移除设备\"{0}\"", deviceName);
            // The device has already been removed from devices before this event fires, so Count
            // reflects only the remaining ones.
            if (devices.Count <= 0)
            {
                peripheralEnabled.Value = false;
            }
        };
        peripheralEnabled.Subscribe(_ =>
        {
            Debug.LogFormat("设置==>蓝牙手柄{0}", _ ? "开" : "关");
        });
    }
    /// <summary>
    /// 加载配置文件
    /// </summary>
    /// <param name="configPath"></param>
    public static void LoadDeviceConfig(string configPath)
    {
        LoadDeviceConfig(new string[] { configPath });
    }


    /// <summary>
    /// 解析Json命令(读取配置文件)
    /// </summary>
    /// <param name="configPaths"></param>
    public static void LoadDeviceConfig(string[] configPaths)
    {
        bool exits = true;
        int missFile = -1;
        // All paths are checked before any is read. A single missing path logs an error, and none
        // of the files are loaded.
        for (int i = 0; i < configPaths.Length; i++)
        {
            if (!File.Exists(configPaths[i]))
            {
                missFile = 0;
                exits = false;
                break;
            }
        }
        if (!exits)
        {
            string log = string.Empty;
            switch (missFile)
            {
                case 0:
                    log = "外设配置文件路径错误";
                    break;
            }
            Debug.LogError(log);
            return;
        }
        // Files are added in array order, and AddDevice skips a device name that is already
        // registered.
        configPaths.ToList().ForEach(path =>
        {
            AddDevice(path);
        });
    }
    /// <summary>
    /// 将设备移除
    /// </summary>
    /// <param name="deviceName"></param>
    public static void RemoveDevice(string deviceName)
    {
        if (ContainDevice(deviceName))
        {
            devices.Remove(deviceName);
            if (removeDeviceEvent != null)
            {
                removeDeviceEvent.Invoke(deviceName);
            }
        }
        else
        {
            Debug.LogErrorFormat("移除设备\"{0}\"不存在", deviceName);
        }
        // Only the device's commands are removed; the empty inner table stays. Later commands for
        // this name therefore log the missing-command error rather than the missing-device one.
        if (actions.ContainsKey(deviceName))
        {
            var operActions = actions[deviceName].Keys.ToArray();
            foreach (var action in operActions)
            {
                actions[deviceName].Remove(action);
            }
        }
    }
    /// <summary>
    /// 外设临时(移除外设)
    /// </summary>
    public static void ClearDevicesTemp()
    {
        // Resetting the range to -1 turns off pad routing in ProcessCommand until a pad is bound
        // again.
        padMiniValue = -1;
        padMaxiValue = -1;
        // The keys are copied first because RemoveDevice modifies devices during the loop.
        var pDevices = devices.Keys.ToArray();
        foreach (string key in pDevices)
        {
            RemoveDevice(key);
        }
        actions.Clear();
    }
    /// <summary>
    /// 是否包含指定Device
    /// </summary>
    /// <param name="deviceName"></param>
    /// <returns></returns>
    public static bool ContainDevice(string deviceName)
    {
        return devices.ContainsKey(deviceName);
    }
    /// <summary>
    /// 得到指定外设
    /// </summary>
    /// <param name="deviceName"></param>
    /// <returns></returns>
    public static PeripheralDevice GetDevice(string deviceName)
    {
        if (ContainDevice(deviceName))
        {
            return devices[deviceName];
        }
        Debug.LogErrorFormat("不包含\"{0}\"外设", deviceName);
        return null;
    }


    /// <summary>
    /// 处理命令
    /// </summary>
    /// <param name="deviceName"></param>
    /// <param name="command"></param>
    public static void ProcessCommand(string deviceName, string command)
    {
        if (actions.ContainsKey(deviceName))
        {
            // Pad routing needs a bound range, a pad target on this device and a command inside
            // the range. InPadRange parses the whole command as hex. For example, range 20;7F
            // gives 32..127, so "50" (80) goes to the pad, while "90" (144) falls through to
            // button lookup.
            if (padMaxiValue != -1 && padMiniValue != -1 && actions[deviceName].ContainsKey(kPadKeyName) && InPadRange(command))
            {
                if (actions[deviceName].ContainsKey(kPadKeyName))
                {
                    actions[deviceName][kPadKeyName].Execute(command);
                }
                else
                {
                    Debug.LogErrorFormat("未注册\"{0}\"摇杆信息", command);
                }
            }
            else if (actions[deviceName].ContainsKey(command))
            {
                // Button targets ignore the command text, so an empty string is passed.
                actions[deviceName][command].Execute(string.Empty);
            }
            else
            {
                Debug.LogErrorFormat("Actions不包含命令\"{0}\"", command);
            }
        }
        else
        {
            Debug.LogErrorFormat("Actions不包含设备\"{0}\"", deviceName);
        }
    }
    /// <summary>
    /// 按键映射
    /// </summary>
    /// <param name="deviceName"></param>
    /// <param name="handle"></param>
    /// <param name="key"></param>
    public static void KeyByHandle(string deviceName, string handle, System.Action<IntReactiveProperty> key)
    {
        if (string.IsNullOrEmpty(handle))
        {
            throw new System.ArgumentNullException("handle");
        }
        bool match = false;
        if (!actions.ContainsKey(deviceName))
        {
            Debug.LogErrorFormat("不包设备名\"{0}\"", deviceName);
            return;
        }
        var operActions = actions[deviceName].Keys.ToArray();
        // Takes the first non-pad target, in enumeration order, whose handle contains handle as a
        // substring. All commands of one key share the same button property, so any match among
        // them gives the same one.
        foreach (var actionKey in operActions)
        {
            var peripheralTarget = actions[deviceName][actionKey];
            if (peripheralTarget.GetType() == typeof(PeripheralPadTarget))
            {
                continue;
            }
            if (peripheralTarget.handle.Contains(handle))
            {
                match = true;
                if (key != null)
                {
                    key((peripheralTarget as PeripheralButtonTarget).button);
                }
                break;
            }
        }
        if (!match)
        {
            Debug.LogError("未查询到匹配按钮 " + handle);
        }
    }

    /// <summary>
    /// 添加设备
    /// 解析Json命令(读取配置文件)
    /// </summary>
    /// <param name="path"></param>
    private static void AddDevice(string path)
    {
        string json = File.ReadAllText(path);
        // Json.NET deserializes the file, and text that yields null, such as the literal null, is
        // rejected.
        var device = Newtonsoft.Json.JsonConvert.DeserializeObject<PeripheralDevice>(json);
        if (device == null)
        {
            Debug.LogError("实例化外设错误");
            return;
        }
        if (ContainDevice(device.deviceName))
        {
            Debug.LogErrorFormat("\"{0}\"已存在", device.deviceName);
            return;
        }
        // The device is registered before the event fires, so handlers already see it in devices.
        devices.Add(device.deviceName, device);
        if (addDeviceEvent != null)
        {
            addDeviceEvent(device);
        }
    }
    /// <summary>
    /// 外设名字第一行
    /// 外设命令
    /// </summary>
    const string kPadKeyName = "Pad Key";
    /// <summary>
    /// 按键绑定指令
    /// </summary>
    /// <param name="device"></param>
    private static void BindingAction(PeripheralDevice device)
    {
        PeripheralKey[] keys = device.keys;
        // buttonIndex advances only for Button keys, so pad keys take no slot in
        // PeripheralManager.buttons. Once every slot is taken, binding stops at the next key of
        // any type.
        int buttonIndex = 0;
        foreach (PeripheralKey key in keys)
        {
            if (buttonIndex >= PeripheralManager.buttons.Count)
            {
                Debug.LogErrorFormat("配置文件\"{0}\"需要更多的按钮,定义的按钮数量不足", device.deviceName);
                break;
            }
            var buttonState = PeripheralManager.buttons[buttonIndex];
            switch (key.keyType)
            {
                case PeripheralKeyType.Button:

                    foreach (var cmd in key.commands)
                    {
                        int state = -1;
                        // Down maps to state 0 and Up to 1. Any other value logs an error, and the
                        // target is still added with state -1.
                        switch (cmd.commandValue)
                        {
                            case "Down":
                                state = 0;
                                break;
                            case "Up":
                                state = 1;
                                break;
                            default:
                                Debug.LogError("命令类型错误: " + cmd.commandValue);
                                break;
                        }
                        // The device's first command creates its inner table, and later ones are
                        // added to it. A repeated command message keeps the first target.
                        if (!actions.ContainsKey(device.deviceName))
                        {
                            Debug.LogFormat("key: \"{0}\" 命令: \"{1}\" State: \"{2}\"", buttonIndex, cmd.commandMessage, state == 0 ? "Down" : "Up");
                            var buttonTarget = new PeripheralButtonTarget(buttonState, state) { handle = key.handle };
                            var deviceActions = new Dictionary<string, IPeripheralTarget>();
                            deviceActions.Add(cmd.commandMessage, buttonTarget);
                            actions.Add(device.deviceName, deviceActions);
                        }
                        else if (!actions[device.deviceName].ContainsKey(cmd.commandMessage))
                        {
                            Debug.LogFormat("key: \"{0}\" 命令: \"{1}\" State: \"{2}\"", buttonIndex, cmd.commandMessage, state == 0 ? "Down" : "Up");
                            var buttonTarget = new PeripheralButtonTarget(buttonState, state) { handle = key.handle };
                            actions[device.deviceName].Add(cmd.commandMessage, buttonTarget);
                        }
                        else
                        {
                            Debug.LogErrorFormat("\"{0}\"Action命令已经存在", cmd.commandMessage);
                        }
                    }
                    buttonIndex++;
                    break;
                case PeripheralKeyType.Pad:
                    foreach (var cmd in key.commands)
                    {
                        // Each pad command sets the static range from its value: two hex numbers
                        // split by ';', so "20;7F" gives 32 and 127. Only one pad per device is
                        // kept; a later one logs an error and leaves the range unchanged.
                        if (!actions.ContainsKey(device.deviceName))
                        {
                            var range = cmd.commandValue.Split(';');//摇杆范围
                            padMiniValue = System.Convert.ToInt32(range[0], 16);
                            padMaxiValue = System.Convert.ToInt32(range[1], 16);
                            Debug.LogFormat("Range: \"{0}=>{1}\" 命令: \"{2}\"", padMiniValue, padMaxiValue, cmd.commandMessage);
                            var padTarget = new PeripheralPadTarget(cmd.commandValue, cmd.commandMessage) { handle = key.handle };
                            var deviceActions = new Dictionary<string, IPeripheralTarget>();
                            deviceActions.Add(kPadKeyName, padTarget);
                            actions.Add(device.deviceName, deviceActions);
                        }
                        else if (!actions[device.deviceName].ContainsKey(kPadKeyName))
                        {
                            var range = cmd.commandValue.Split(';');//摇杆范围
                            padMiniValue = System.Convert.ToInt32(range[0], 16);
                            padMaxiValue = System.Convert.ToInt32(range[1], 16);
                            Debug.LogFormat("Range: \"{0}=>{1}\" 命令: \"{2}\"", range[0], range[1], cmd.commandMessage);
                            var padTarget = new PeripheralPadTarget(cmd.commandValue, cmd.commandMessage) { handle = key.handle };
                            actions[device.deviceName].Add(kPadKeyName, padTarget);
                        }
                        else
                        {
                            Debug.LogErrorFormat("一个外设当前只能存在一个摇杆");
                        }
                    }
                    break;
            }
        }
    }
    private static bool InPadRange(string command)
    {
        // Throws FormatException for text that is not hex; the range check includes both ends.
        int data = System.Convert.ToInt32(command, 16);
        if (data >= padMiniValue && data <= padMaxiValue)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Static, so the most recently bound pad's range applies to every device.
    /// </summary>
    private static int padMiniValue = -1;
    private static int padMaxiValue = -1;
}
