/*
 * Forwards each interface call to a native function bound through DllImport("__Internal"), which
 * resolves the C# externs against symbols in the app binary. Reads return the native value
 * directly. File checks, file updates and peripheral registration pass static callback methods of
 * IOSFileUpdateState, IOSFileUpdateProgress, IOSFileUpdateComplete and IOSPeripheralState, which
 * native code then calls with the results. The viewer parameter path comes from PathData, and the
 * scene progress and completion calls do nothing, so no native code is involved for them.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// IOS端C调用接口
/// </summary>
public class IOSConnect : MonoBehaviour, ISceneController, ILoadInformation, IPeripheral
{
    #region 用户接口-写
    /// <summary>
    /// With "__Internal", each extern resolves against the app's own binary, so every function
    /// declared here has to exist there under this exact name and signature. A missing one fails on
    /// first call with EntryPointNotFoundException.
    /// </summary>
    [DllImport("__Internal")]
    static extern void Escape();
    /// <summary>
    /// 开始进入Unity
    /// </summary>
    [DllImport("__Internal")]
    static extern void UnityStart();
    /// <summary>
    /// 设置屏幕亮度
    /// </summary>
    [DllImport("__Internal")]
    static extern void SetLight(float value);
    /// <summary>
    /// 设置音频
    /// </summary>
    [DllImport("__Internal")]
    static extern void SetVolume(float value);
    #endregion
    #region 用户接口-读
    /// <summary>
    /// 玩家进入模式
    /// </summary>
    [DllImport("__Internal")]
    static extern string GetPlayerModeInformation();
    /// <summary>
    /// 获取播放媒体信息
    /// </summary>
    [DllImport("__Internal")]
    static extern string GetMediaInfo();
    /// <summary>
    /// 获取3D指定查看器类型
    /// </summary>
    [DllImport("__Internal")]
    static extern int GetSelectViewerIndex();
    /// <summary>
    /// 获取查看器参数路径
    /// </summary>
    [DllImport("__Internal")]
    static extern string GetViewerParametersFilePath();
    /// <summary>
    /// 获取屏幕亮度
    /// </summary>
    [DllImport("__Internal")]
    static extern float GetLight();
    /// <summary>
    /// 获取音频大小
    /// </summary>
    [DllImport("__Internal")]
    static extern float GetVolume();
    /// <summary>
    /// 获取账号ID
    /// </summary>
    [DllImport("__Internal")]
    static extern string GetUserID();
    /// <summary>
    /// 获取本地文件路径
    /// </summary>
    [DllImport("__Internal")]
    static extern string GetLocalFilePath(int fileType);
    /// <summary>
    /// 获取临时文件夹
    /// </summary>
    [DllImport("__Internal")]
    static extern string TempPath();
    /// <summary>
    /// 是否存在文件
    /// </summary>
    [DllImport("__Internal")]
    static extern void FileInformation(int fileId, FileUpdate.State state);
    /// <summary>
    /// 从APP更新文件
    /// </summary>
    [DllImport("__Internal")]
    static extern void FileUpdate(int fileId, FileUpdate.Progress progress, FileUpdate.Complete complete);
    /// <summary>
    /// 获取网络是否正常
    /// </summary>
    [DllImport("__Internal")]
    static extern bool NetUseabled();
    /// <summary>
    /// 外设扫描
    /// </summary>
    [DllImport("__Internal")]
    static extern void PeripheralScan();
    /// <summary>
    /// 外设选择
    /// </summary>
    [DllImport("__Internal")]
    static extern void PeripheralSelect(string deviceName);
    /// <summary>
    /// 已连接外设
    /// </summary>
    [DllImport("__Internal")]
    static extern void PeripheralState(string deviceName);
    /// <summary>
    /// 返回外设连接状态
    /// 0 未连接 -> 获取
    /// 1 扫描 -> 扫描
    /// 2 扫描完成 -> 扫描[特殊：多数据，以分隔符分离，参考:[A,B,C]-A;B;C]
    /// 3 选择连接 -> 连接
    /// 4 连接完成 -> 连接[特殊：多数据，以分隔符分离，参考:[A,B]-A;B]
    /// 5 断开连接 -> 丢失[特殊：多数据，以分隔符分离，参考:[A]-A]
    /// 6 重新连接 -> 重连[特殊：多数据，以分隔符分离，参考:[A,B]-A;B]
    /// </summary>
    [DllImport("__Internal")]
    static extern void RigisterPeripheralCallback(Peripheral.State state);
    /// <summary>
    /// 停止外设扫描
    /// </summary>
    [DllImport("__Internal")]
    static extern void PeripheralScanStop();
    #endregion

    /// <summary>
    /// Each wrapper below calls the extern named like it without the internal_ prefix, except where
    /// noted.
    /// </summary>
    public void internal_Escape()
    {
        Escape();
    }
    /// <summary>
    /// There is no native counterpart; the call is accepted and ignored.
    /// </summary>
    public void internal_LoadSceneProgress(float progress)
    {
        
    }
    public void internal_LoadSceneComplete()
    {
        
    }
    public void internal_UnityStart()
    {
        UnityStart();
    }
    public void internal_SetLight(float value)
    {
        SetLight(value);
    }
    public void internal_SetVolume(float value)
    {
        SetVolume(value);
    }
    public string internal_GetLoadPlayerModeInformation()
    {
        // The native name differs from the C# one: GetPlayerModeInformation.
        return GetPlayerModeInformation();
    }
    public string internal_GetMediaInfo()
    {
        return GetMediaInfo();
    }
    public int internal_GetSelectViewerIndex()
    {
        return GetSelectViewerIndex();
    }
    public string internal_GetViewerParametersFilePath()
    {
        // Taken from PathData on the C# side rather than asked of native code, as in the Android
        // and editor versions.
        return PathData.viewerParameterPath;
    }
    public float internal_GetLight()
    {
        return GetLight();
    }
    public float internal_GetVolume()
    {
        return GetVolume();
    }
    public string internal_GetUserID()
    {
        return GetUserID();
    }
    public string internal_GetLocalFilePath(int fileType)
    {
        return GetLocalFilePath(fileType);
    }
    public string internal_TempPath()
    {
        // Returns the native temporary folder, whereas the editor version returns the download
        // root.
        return TempPath();
    }
    public void internal_FileInformation(int fileId)
    {
        // Passes a static method as the native callback, so the check result arrives through
        // IOSFileUpdateState rather than as a return value.
        FileInformation(fileId, IOSFileUpdateState.StateCallback);
    }
    public void internal_FileUpdate(int fileId)
    {
        // Progress and completion arrive through two separate static callbacks.
        FileUpdate(fileId, IOSFileUpdateProgress.ProgressCallback, IOSFileUpdateComplete.CompleteCallback);
    }
    public bool internal_NetUseabled()
    {
        return NetUseabled();
    }
    public void internal_RigisterPeripheralCallback()
    {
        // The callback receives the state codes 0 to 6 listed on the RigisterPeripheralCallback
        // extern, with multiple values joined by semicolons.
        RigisterPeripheralCallback(IOSPeripheralState.StateCallback);
    }
    public void internal_PeripheralScan()
    {
        PeripheralScan();
    }
    public void internal_PeripheralSelect(string deviceName)
    {
        PeripheralSelect(deviceName);
    }
    public void internal_PeripheralState(string deviceName)
    {
        PeripheralState(deviceName);
    }
    public void internal_PeripheralScanStop()
    {
        PeripheralScanStop();
    }
}
