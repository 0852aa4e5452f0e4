/*
 * Forwards the scene, load-information and peripheral interface calls to Java methods on an object
 * created in Awake from the UnityPlayer class name. Each internal_ method maps to one Java method,
 * mostly of the same name, through the AndroidMethod helpers. Getters pass a pre-initialised local
 * by ref and return whatever the helper leaves in it. File checks, file updates and peripheral
 * registration return nothing and hand new callback objects to Java, so their results can only
 * come back through those objects. The viewer parameter path is read from PathData, and the scene
 * progress and completion calls do nothing, so none of these reach Java.
 */
using Newtonsoft.Json;
using UniRx;
using UnityEngine;

/// <summary>
/// 安卓端Java调用接口
/// </summary>
public class AndroidConnect : MonoBehaviour, ISceneController, ILoadInformation, IPeripheral
{
    /// <summary>
    /// Receiver of every Java call in this class; it stays null until Awake runs, so calls made
    /// earlier pass null to the helpers.
    /// </summary>
    private AndroidJavaObject currentActivety;

    private void Awake()
    {
        // Created in Awake, which Unity runs before Start, so the object exists before other
        // scripts start calling the interface from their Start methods.
        currentActivety = AndroidMethod.CreateAndroidObject("com.unity3d.player.UnityPlayer");
    }

    private void Start()
    {
        
    }
    #region 用户接口-读
    /// <summary>
    /// 调用Java返回Escape键值
    /// </summary>
    public void internal_Escape()
    {
        // No value comes back; the Java method name is the C# name without the internal_ prefix.
        AndroidMethod.CallObjectMethod(currentActivety, "Escape");
    }
    /// <summary>
    /// 载入Unity场景进度0 ~ 1
    /// </summary>
    public void internal_LoadSceneProgress(float progress)
    {
        
    }
    /// <summary>
    /// 载入Unity场景完成
    /// </summary>
    public void internal_LoadSceneComplete()
    {
        
    }
    /// <summary>
    /// 开始进入Unity
    /// </summary>
    public void internal_UnityStart()
    {
        AndroidMethod.CallObjectMethod(currentActivety, "UnityStart");
    }
    /// <summary>
    /// 设置屏幕亮度
    /// </summary>
    public void internal_SetLight(float value)
    {
        AndroidMethod.CallObjectMethod(currentActivety, "SetLight", value);
    }
    /// <summary>
    /// 设置音频
    /// </summary>
    public void internal_SetVolume(float value)
    {
        AndroidMethod.CallObjectMethod(currentActivety, "SetVolume", value);
    }
    /// <summary>
    /// 玩家进入模式
    /// </summary>
    /// <returns>0-三棱镜模式，1-手持模式</returns>
    public string internal_GetLoadPlayerModeInformation()
    {
        string result = string.Empty;
        // The Java method is GetPlayerModeInformation, not the C# name; if the helper writes
        // nothing into result, the empty string is returned.
        AndroidMethod.CallObjectMethod(ref result, currentActivety, "GetPlayerModeInformation");
        return result;
    }
    /// <summary>
    /// 获取播放媒体信息
    /// </summary>
    public string internal_GetMediaInfo()
    {
        string result = string.Empty;
        AndroidMethod.CallObjectMethod(ref result, currentActivety, "GetMediaInfo");
        return result;
    }
    /// <summary>
    /// 获取3D指定查看器类型
    /// </summary>
    public int internal_GetSelectViewerIndex()
    {
        int result = 0;
        // result starts at 0, so 0 is also what callers get if the helper leaves it unchanged.
        AndroidMethod.CallObjectMethod(ref result, currentActivety, "GetSelectViewerIndex");
        return result;
    }
    /// <summary>
    /// 获取查看器参数路径
    /// </summary>
    public string internal_GetViewerParametersFilePath()
    {
        // Answered on the C# side from PathData, so Java is never asked for this path.
        return PathData.viewerParameterPath;
    }
    /// <summary>
    /// 获取屏幕亮度
    /// </summary>
    public float internal_GetLight()
    {
        float value = 0;
        AndroidMethod.CallObjectMethod(ref value, currentActivety, "GetLight");
        return value;
    }
    /// <summary>
    /// 获取音频大小
    /// </summary>
    public float internal_GetVolume()
    {
        float value = 0;
        AndroidMethod.CallObjectMethod(ref value, currentActivety, "GetVolume");
        return value;
    }
    /// <summary>
    /// 获取账号ID
    /// </summary>
    public string internal_GetUserID()
    {
        string value = string.Empty;
        AndroidMethod.CallObjectMethod(ref value, currentActivety, "GetUserID");
        return value;
    }
    /// <summary>
    /// 获取本地文件路径
    /// </summary>
    public string internal_GetLocalFilePath(int fileType)
    {
        string value = string.Empty;
        // fileType is passed through unchanged as the Java method's argument.
        AndroidMethod.CallObjectMethod(ref value, currentActivety, "GetLocalFilePath", fileType);
        return value;
    }
    /// <summary>
    /// 获取临时文件夹
    /// </summary>
    public string internal_TempPath()
    {
        string value = string.Empty;
        AndroidMethod.CallObjectMethod(ref value, currentActivety, "TempPath");
        return value;
    }
    /// <summary>
    /// 获取文件是否需要更新
    /// </summary>
    public void internal_FileInformation(int fileId)
    {
        // Returns at once with nothing; the check's outcome can only come back through the
        // callback object, and a new one is created on every call.
        AndroidMethod.CallObjectMethod(currentActivety, "FileInformation", fileId, new AndroidFileUpdateState());
    }
    /// <summary>
    /// 从APP更新文件
    /// </summary>
    public void internal_FileUpdate(int fileId)
    {
        // Progress and completion go to two separate callback objects; like the check above,
        // nothing is returned here.
        AndroidMethod.CallObjectMethod(currentActivety, "FileUpdate", fileId, new AndroidFileUpdateProgress(), new AndroidFileUpdateComplete());
    }
    /// <summary>
    /// 网络是否可用
    /// </summary>
    public bool internal_NetUseabled()
    {
        bool value = false;
        AndroidMethod.CallObjectMethod(ref value, currentActivety, "NetUseabled");
        return value;
    }
    /// <summary>
    /// 获取指定查看器外设连接状态
    /// 返回 被连接 - 获取
    /// </summary>
    public void internal_RigisterPeripheralCallback()
    {
        // Each call hands Java another new state callback object.
        AndroidMethod.CallObjectMethod(currentActivety, "RigisterPeripheralCallback", new AndroidPeripheralState());
    }
    /// <summary>
    /// 外设扫描
    /// 返回 被连接 - 扫描
    /// </summary>
    public void internal_PeripheralScan()
    {
        AndroidMethod.CallObjectMethod(currentActivety, "PeripheralScan");
    }
    /// <summary>
    /// 选择外设
    /// 返回 被连接 - 连接
    /// </summary>
    public void internal_PeripheralSelect(string deviceName)
    {
        AndroidMethod.CallObjectMethod(currentActivety, "PeripheralSelect", deviceName);
    }
    /// <summary>
    /// 已连接外设
    /// </summary>
    public void internal_PeripheralState(string deviceName)
    {
        AndroidMethod.CallObjectMethod(currentActivety, "PeripheralState", deviceName);
    }
    /// <summary>
    /// 停止外设扫描
    /// </summary>
    public void internal_PeripheralScanStop()
    {
        // The Java method name is spelled PeriperalScanStop, unlike the C# name; the Java side has
        // to use that exact spelling.
        AndroidMethod.CallObjectMethod(currentActivety, "PeriperalScanStop");
    }

    #endregion
}
