/*
 * Answers the bridge interfaces inside the editor: values come from inspector fields, file checks
 * and downloads run in C#, and peripheral events are raised locally. File results go out through
 * ConnectManager.InvokeInternal, and fileInformations keeps each file's version and package path;
 * it is loaded in Awake from a JSON file under the download root and saved after each change and
 * on destroy. fileDownloading holds downloads started in this session, and downloadDetails holds
 * the latest detail request per id. internal_RigisterPeripheralCallback must run before the other
 * peripheral methods, which invoke stateEvent directly. Update turns inspector changes of
 * peripheralState into disconnect and reconnect events.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using UniRx;
using UnityEngine;

/// <summary>
/// 编辑器接口
/// </summary>
public class EditorConnect : MonoBehaviour, ISceneController, ILoadInformation, IPeripheral
{
    /// <summary>
    /// 进入场景
    /// </summary>
    public bool entranceScene;
    /// <summary>
    /// 进入类型
    /// </summary>
    public EntranceType entranceType;
    /// <summary>
    /// Serializable so Unity shows and saves it in the inspector through the editorLoadInfo field.
    /// </summary>
    [Serializable]
    public class EditorLoadInfo
    {
        /// <summary>
        /// 加载模式
        /// </summary>
        public LoadMediaType loadMediaType;
        /// <summary>
        /// 文件ID,或者文件本地路径
        /// </summary>
        [Tooltip("文件ID,或者文件本地路径")]
        public string fileStr;
    }
    /// <summary>
    /// Read only by internal_GetMediaInfo to build the media string.
    /// </summary>
    public EditorLoadInfo editorLoadInfo;

    /// <summary>
    /// Only its screenMode is used, as the player mode answer.
    /// </summary>
    public PlayerInfo editorModeInformation;

    #region iOS方法
    [DllImport("__Internal")]
    static extern string GetPlayerModeInformation();
    [DllImport("__Internal")]
    static extern string GetMediaInfo();
    #endregion

    #region 用户参数
    /// <summary>
    /// 当前亮度大小
    /// </summary>
    public float lightValue = 1f;
    /// <summary>
    /// 当前声音大小
    /// </summary>
    public float volumeValue = 1f;
    /// <summary>
    /// 当前账号ID
    /// </summary>
    public string userID = "YOUR_USER_ID";
    /// <summary>
    /// 当前查看器类型
    /// </summary>
    public int viewerIndex = 0;
    /// <summary>
    /// 当前本地文件路径[内容和图片
    /// </summary>
    public string[] localFilePaths = new string[2];
    /// <summary>
    /// 网络是否可用
    /// </summary>
    public bool netUseabled = true;
    /// <summary>
    /// 文件版本号字典
    /// </summary>
    Dictionary<int, EditorFileInformation> fileInformations = new Dictionary<int, EditorFileInformation>();
    /// <summary>
    /// 下载文件字典
    /// </summary>
    Dictionary<int, EditorFileDownload> fileDownloading = new Dictionary<int, EditorFileDownload>();
    /// <summary>
    /// 下载详细字典
    /// </summary>
    Dictionary<int, IDisposable> downloadDetails = new Dictionary<int, IDisposable>();
    /// <summary>
    /// 获取外设状态
    /// </summary>
    public Peripheral.PeripheralState peripheralState = Peripheral.PeripheralState.NoConnect;
    /// <summary>
    /// 扫描到的外设
    /// </summary>
    public string[] scannedDevice = new string[] { "SuperAR_1" };
    /// <summary>
    /// 选择的外设
    /// </summary>
    public Peripheral.PeripheralState selectPeripheralState = Peripheral.PeripheralState.Connected;

    /// <summary>
    /// 保存的外设状态
    /// </summary>
    private Peripheral.PeripheralState savePeripheralState = Peripheral.PeripheralState.NoConnect;
    /// <summary>
    /// 外设状态事件
    /// </summary>
    private event PeripheralManager.PeripheralState stateEvent;
    /// <summary>
    /// Pad
    /// 范围0-64
    /// </summary>
    [Range(64, 0)]
    public int x = 32;
    /// <summary>
    /// Pad
    /// 范围0-64
    /// </summary>
    [Range(64, 0)]
    public int y = 32;
    #endregion

    #region 操作方法
    /// <summary>
    /// 退出
    /// </summary>
    public void internal_Escape()
    {
        // Only logs; the editor session carries on.
        Debug.Log("Escape");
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
        // Viewer parameters load first, whatever the entrance type.
        PlayerManager.Instance.connectManager.LoadViewerParameters();
        // The inspector's entranceType picks one ConnectManager loader; a value outside the three
        // cases loads only the viewer parameters.
        switch (entranceType)
        {
            case EntranceType.Normal:
                PlayerManager.Instance.connectManager.LoadInformations();
                break;
            case EntranceType.AR:
                PlayerManager.Instance.connectManager.LoadAREntrance();
                break;
            case EntranceType.ARSetting:
                PlayerManager.Instance.connectManager.LoadARSetting();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 设置当前亮度
    /// </summary>
    public void internal_SetLight(float value)
    {
        // Logs only; lightValue is not changed, so internal_GetLight keeps returning the inspector
        // value.
        Debug.Log("Set Light Action " + value);
    }

    /// <summary>
    /// 设置当前音频
    /// </summary>
    public void internal_SetVolume(float value)
    {
        Debug.Log("Set Volume Action " + value);
    }
    #endregion

    #region 用户操作
    /// <summary>
    /// 玩家进入模式
    /// </summary>
    /// <returns>0-三棱镜模式，1-手持模式</returns>
    public string internal_GetLoadPlayerModeInformation()
    {
        // The enum is cast to int and then formatted, so a screenMode whose value is 1 becomes
        // "1".
        return string.Format("{0}", (int)editorModeInformation.screenMode);
    }
    /// <summary>
    /// 从URL获取媒体文件
    /// [0,FilePath]
    /// [1,URL]
    /// </summary>
    /// <returns>对应文件路径</returns>
    public string internal_GetMediaInfo()
    {
        // The answer has the form type;text, with the type written as a number.
        switch (editorLoadInfo.loadMediaType)
        {
            case LoadMediaType.Local:
                // An empty fileStr gives an empty string rather than "0;", while fileStr
                // /data/a.mp4 gives "0;/data/a.mp4".
                return string.IsNullOrEmpty(editorLoadInfo.fileStr) ? string.Empty : string.Format("0;{0}", editorLoadInfo.fileStr);
            case LoadMediaType.Net:
                // The prefix here is the enum's integer value, unlike the literal 0 in the Local
                // case.
                return string.Format("{0};{1}", (int)editorLoadInfo.loadMediaType, editorLoadInfo.fileStr);
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// 获取指定查看器类型
    /// </summary>
    public int internal_GetSelectViewerIndex()
    {
        return viewerIndex;
    }
    /// <summary>
    /// 获取当前查看器参数路径
    /// </summary>
    public string internal_GetViewerParametersFilePath()
    {
        return PathData.viewerParameterPath;
    }
    /// <summary>
    /// 获取当前亮度
    /// </summary>
    public float internal_GetLight()
    {
        return lightValue;
    }
    /// <summary>
    /// 获取当前音频
    /// </summary>
    public float internal_GetVolume()
    {
        return volumeValue;
    }
    /// <summary>
    /// 获取账号ID
    /// </summary>
    public string internal_GetUserID()
    {
        return userID;
    }
    /// <summary>
    /// 获取本地文件路径
    /// </summary>
    public string internal_GetLocalFilePath(int fileType)
    {
        // Indexes localFilePaths directly; with the default two entries only 0 and 1 are valid,
        // and any other value throws IndexOutOfRangeException.
        return localFilePaths[fileType];
    }
    /// <summary>
    /// 临时路径
    /// </summary>
    public string internal_TempPath()
    {
        // The same folder that receives downloaded packages and FileInformation.json.
        return PathData.downloadModelRootPath;
    }
    /// <summary>
    /// 是否需要更新
    /// </summary>
    public void internal_FileInformation(int fileId)
    {
        // While a download of this id is under way (progress below 1), state 3 is answered at once
        // with no web request; a finished download falls through to a fresh check.
        if (fileDownloading.ContainsKey(fileId) && fileDownloading[fileId].progress < 1)
        {
            PlayerManager.Instance.connectManager.InvokeInternal(ConnectManager.FILE_STATE_COMMAND, fileId, 3, string.Empty);
        }
        else
        {
            // Disposes the handle of any earlier detail request for this id before starting a new
            // one.
            if (downloadDetails.ContainsKey(fileId) && downloadDetails[fileId] != null)
            {
                downloadDetails[fileId].Dispose();
            }
            var detailLoad = PlayerManager.Instance.webDataManager.LoadMediaDetail(fileId, (detail) =>
            {
            if (fileInformations.ContainsKey(fileId))
            {
                // For a known id, an existing package file leads to a version comparison, and a
                // missing file leads to state 4.
                if (fileInformations[fileId].PackageExist())
                {
                    #region 版本检测
                    int currentVersion = detail.versionAndroid;
                    // A true result from CompareVersion gives state 1, and false gives 0.
                    int updateState = VersionUtils.CompareVersion(fileInformations[fileId].fileVersion, currentVersion) ? 1 : 0;
                    string packagePath = string.Empty;
                    // Only state 0 sends the stored package path; states 1 and 2 send an empty
                    // string.
                    if (updateState == 0)
                    {
                        packagePath = fileInformations[fileId].packagePath;
                    }
                    else if (updateState == 1)
                    {
                        int updateAuto = detail.needUpdateAndroid;
                        // needUpdateAndroid equal to 1 raises state 1 to 2; with 0 the state stays
                        // 1, and the flag is not read at all for state 0.
                        if (updateAuto == 1)
                        {
                            updateState = 2;
                        }
                    }
                    PlayerManager.Instance.connectManager.InvokeInternal(ConnectManager.FILE_STATE_COMMAND, fileId, updateState, packagePath);
                    #endregion
                }
                else
                {
                    PlayerManager.Instance.connectManager.InvokeInternal(ConnectManager.FILE_STATE_COMMAND, fileId, 4, string.Empty);
                }
            }
            else
            {
                // For an unknown id, state 2 is reported and the id is recorded with the server
                // version but no package path, so later checks find no package and report 4 until
                // IDownloadFile stores a path.
                PlayerManager.Instance.connectManager.InvokeInternal(ConnectManager.FILE_STATE_COMMAND, fileId, 2, string.Empty);
                #region 添加文件
                int currentVersion = detail.versionAndroid;
                fileInformations.Add(fileId, new EditorFileInformation
                {
                    fileId = fileId,
                    fileVersion = currentVersion
                });
                // Saved at once so the new record outlives the session.
                SaveFileInformation();
                #endregion
            }
        });
            // Keeps the handle so the next check or update for this id can dispose it.
            if (!downloadDetails.ContainsKey(fileId))
            {
                downloadDetails.Add(fileId, detailLoad);
            }
            else
            {
                downloadDetails[fileId] = detailLoad;
            }
        }
    }
    /// <summary>
    /// 文件更新
    /// </summary>
    public void internal_FileUpdate(int fileId)
    {
        // An id already in fileDownloading is never downloaded again in this session, because
        // entries are not removed. Below 1 it replays the current progress; otherwise it replays
        // completion with the saved path.
        if (fileDownloading.ContainsKey(fileId))
        {
            if (fileDownloading[fileId].progress < 1)
            {
                Debug.LogFormat("\"{0}\"正在更新...{1}", fileDownloading[fileId].fileName, fileDownloading[fileId].progress);
                PlayerManager.Instance.connectManager.InvokeInternal(ConnectManager.FILE_PROGRESS_COMMAND, fileId, fileDownloading[fileId].progress);
            }
            else
            {
                Debug.LogFormat("\"{0}\"更新完成", fileDownloading[fileId].fileName);
                PlayerManager.Instance.connectManager.InvokeInternal(ConnectManager.FILE_COMPLETE_COMMAND, fileId, fileDownloading[fileId].filePath);
            }
        }
        else
        {
            if (downloadDetails.ContainsKey(fileId) && downloadDetails[fileId] != null)
            {
                downloadDetails[fileId].Dispose();
            }
            var detailLoad = PlayerManager.Instance.webDataManager.LoadMediaDetail(fileId, (detail) =>
            {
                EditorFileDownload file = new EditorFileDownload();
                file.fileId = fileId;
                file.fileName = detail.name;
                file.fileVersion = detail.versionAndroid;
                string URL = detail.ossUrl;
                // The saved file takes the text after the last slash of the URL, so
                // .../files/model.zip is written to the download root as model.zip.
                string URLFileName = URL.Substring(URL.LastIndexOf('/') + 1);
                file.filePath = PathData.downloadModelRootPath + URLFileName;
                // FromMicroCoroutine drives IDownloadFile, which only yields null as
                // micro-coroutines require; Subscribe starts it.
                Observable.FromMicroCoroutine(() => { return IDownloadFile(URL, file); }).Subscribe();
                fileDownloading.Add(fileId, file);
            });
            // The indexer either adds the handle or replaces the old one.
            downloadDetails[fileId] = detailLoad;
        }
    }
    /// <summary>
    /// 指定网络是否可用
    /// </summary>
    public bool internal_NetUseabled()
    {
        return netUseabled;
    }
    /// <summary>
    /// 指定查看器外设连接状态
    /// 返回 被连接 - 获取
    /// </summary>
    public void internal_RigisterPeripheralCallback()
    {
        // Resets the state without an event, attaches the handler, then reports code 0. Each
        // further call attaches the handler again, so every later event reaches it once per
        // registration.
        SetPeripheralState(Peripheral.PeripheralState.NoConnect);
        stateEvent += EditorPeripheralState.State;
        stateEvent(0, null);
    }
    /// <summary>
    /// 外设扫描
    /// 返回 被连接 - 扫描
    /// </summary>
    public void internal_PeripheralScan()
    {
        // Simulates a whole scan at once: code 1, then code 2 with scannedDevice, updating the
        // state after each.
        stateEvent(1, null);
        SetPeripheralState(Peripheral.PeripheralState.Scanning);
        Debug.Log("Unity默认扫描结果");
        stateEvent(2, scannedDevice);
        SetPeripheralState(Peripheral.PeripheralState.Scanned);
    }
    /// <summary>
    /// 选择外设
    /// 返回 被连接 - 连接
    /// </summary>
    public void internal_PeripheralSelect(string deviceName)
    {
        // deviceName is not used; code 4 always reports the fixed device name and a JSON path
        // under AppContext.BaseDirectory.
        stateEvent(3, null);
        SetPeripheralState(Peripheral.PeripheralState.Connecting);
        Debug.Log("Unity默认选择SuperAR");
        stateEvent(4, "SuperAR_1", Path.Combine(AppContext.BaseDirectory, "SuperAR.json"));
        SetPeripheralState(Peripheral.PeripheralState.Connected);
    }
    /// <summary>
    /// 已连接外设
    /// </summary>
    public void internal_PeripheralState(string deviceName)
    {
        // Only NoConnect and Connected get an answer; any other selectPeripheralState raises
        // nothing.
        if (selectPeripheralState == Peripheral.PeripheralState.NoConnect)
        {
            Debug.Log("Unity默认选择SuperAR未连接");
            stateEvent(0, null);
        }
        else if (selectPeripheralState == Peripheral.PeripheralState.Connected)
        {
            Debug.Log("Unity默认选择SuperAR");
            stateEvent(4, "SuperAR_1", Path.Combine(AppContext.BaseDirectory, "SuperAR.json"));
            SetPeripheralState(Peripheral.PeripheralState.Connected);
        }
    }
    /// <summary>
    /// 设置外设状态
    /// </summary>
    /// <param name="state"></param>
    void SetPeripheralState(Peripheral.PeripheralState state)
    {
        // Both fields are set together so Update sees no change and raises no second event. Only
        // changes to peripheralState made elsewhere, such as in the inspector, reach Update's
        // switch.
        peripheralState = state;
        savePeripheralState = state;
    }
    /// <summary>
    /// 停止外设扫描
    /// </summary>
    public void internal_PeripheralScanStop()
    {
        Debug.Log("停止外设扫描");
    }
    #endregion

    #region 驱动方法
    /// <summary>
    /// 数据更新
    /// </summary>
    void Update()
    {
        // savePeripheralState is updated first, so each change fires once, on the next frame.
        if (!peripheralState.Equals(savePeripheralState))
        {
            savePeripheralState = peripheralState;
            switch (peripheralState)
            {
                case Peripheral.PeripheralState.NoConnect:
                    break;
                case Peripheral.PeripheralState.Scanning:
                    break;
                case Peripheral.PeripheralState.Scanned:
                    break;
                case Peripheral.PeripheralState.Connecting:
                    break;
                case Peripheral.PeripheralState.Connected:
                    break;
                case Peripheral.PeripheralState.Disconnect:
                    // Only Disconnect and Reconnected raise events, with codes 5 and 6; the other
                    // states are tracked but stay silent.
                    stateEvent(5, "SuperAR");
                    break;
                case Peripheral.PeripheralState.Reconnected:
                    stateEvent(6, "SuperAR_1", Path.Combine(AppContext.BaseDirectory, "SuperAR.json"));
                    break;
                default:
                    break;
            }
        }
        // While the pad is interactable, a command is sent every frame: the fixed prefix ending in
        // 64, then y, then x, each as two digits. For example, y=32 and x=5 append "3205".
        if (PlayerManager.Instance.peripheralManager.padInteractable.Value)
        {
            PlayerManager.Instance.peripheralManager.UpdateCommand(string.Format("SuperAR_64{0}{1}", GetPeripheralPadValue(y), GetPeripheralPadValue(x)));
        }
    }
    string GetPeripheralPadValue(int value)
    {
        // Values below 10 get a leading zero so each axis takes two characters, while 64 stays
        // "64".
        if (value < 10)
        {
            return "0" + value;
        }
        return value.ToString();
    }

    /// <summary>
    /// 下载文件
    /// </summary>
    IEnumerator IDownloadFile(string url, EditorFileDownload info)
    {
        Debug.LogFormat("Start Download: {0}\nURL: {1}", info.fileName, url);
        info.StartDownload();
        var www = new WWW(url);
        // Stops on completion or on the first error; each frame's progress assignment also sends a
        // progress notification.
        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            info.progress = www.progress;
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            // Writes the whole response, replacing any file already at this path.
            File.WriteAllBytes(info.filePath, www.bytes);
            // The record for this id must already exist, as internal_FileInformation creates it;
            // otherwise the indexer throws KeyNotFoundException.
            fileInformations[info.fileId].packagePath = info.filePath;
            fileInformations[info.fileId].fileVersion = info.fileVersion;
            SaveFileInformation();
            // Complete sets progress to 1, after which internal_FileUpdate treats this id as
            // finished.
            info.Complete();
        }
        else
        {
            info.Error();
        }
        // Runs on both the success and the error path.
        www.Dispose();
    }

    #region 文件记录管理
    /// <summary>
    /// 文件记录路径
    /// </summary>
    string FileInformationPath
    {
        get
        {
            // Plain concatenation, so downloadModelRootPath needs a trailing separator.
            return PathData.downloadModelRootPath + "FileInformation.json";
        }
    }
    /// <summary>
    /// 载入文件记录
    /// </summary>
    void LoadFileInformation()
    {
        // Replaces the dictionary with the file's contents; when there is no file, the current
        // empty dictionary is written to create one.
        if (File.Exists(FileInformationPath))
        {
            string fileStr = File.ReadAllText(FileInformationPath);
            fileInformations = JsonConvert.DeserializeObject<Dictionary<int, EditorFileInformation>>(fileStr);
        }
        else
        {
            SaveFileInformation();
        }
    }
    /// <summary>
    /// 保存文件记录
    /// </summary>
    void SaveFileInformation()
    {
        // Indented JSON keyed by file id; the whole dictionary is rewritten on each save.
        string js = JsonConvert.SerializeObject(fileInformations, Formatting.Indented);
        File.WriteAllText(FileInformationPath, js);
    }
    #endregion
    /// <summary>
    /// Runs before Start, so the records are in memory before the interface is used.
    /// </summary>
    void Awake()
    {
        LoadFileInformation();
    }
    /// <summary>
    /// Final save when the component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        SaveFileInformation();
    }
    #endregion

    #region 数据对象
    /// <summary>
    /// 文件版本
    /// </summary>
    public class EditorFileInformation
    {
        /// <summary>
        /// 文件ID
        /// </summary>
        public int fileId;
        /// <summary>
        /// 文件版本
        /// </summary>
        public int fileVersion;
        /// <summary>
        /// 工程包名
        /// </summary>
        public string packageName;
        /// <summary>
        /// 工程包路径
        /// </summary>
        public string packagePath;
        /// <summary>
        /// 工程包是否有效
        /// </summary>
        public bool PackageExist()
        {
            // An empty path counts as no package, without touching the file system.
            if (string.IsNullOrEmpty(packagePath))
            {
                return false;
            }
            return File.Exists(packagePath);
        }
    }
    /// <summary>
    /// 文件下载
    /// </summary>
    public class EditorFileDownload
    {
        /// <summary>
        /// 文件ID
        /// </summary>
        public int fileId;
        /// <summary>
        /// 文件名
        /// </summary>
        public string fileName;
        /// <summary>
        /// 保存路径
        /// </summary>
        public string filePath;
        /// <summary>
        /// 文件版本
        /// </summary>
        public int fileVersion;
        private float m_progress;
        /// <summary>
        /// 下载进度
        /// </summary>
        public float progress
        {
            get
            {
                return m_progress;
            }
            set
            {
                m_progress = value;
                // Every assignment, whether from the download loop each frame or from Complete,
                // sends a progress notification with the new value.
                PlayerManager.Instance.connectManager.InvokeInternal(ConnectManager.FILE_PROGRESS_COMMAND, fileId, value);
            }
        }
        /// <summary>
        /// 开始下载
        /// </summary>
        public void StartDownload()
        {
        }
        /// <summary>
        /// 下载完成
        /// </summary>
        public void Complete()
        {
            // Progress 1 is sent first, then completion with the saved path.
            progress = 1;
            PlayerManager.Instance.connectManager.InvokeInternal(ConnectManager.FILE_COMPLETE_COMMAND, fileId, filePath);
        }
        /// <summary>
        /// 错误
        /// </summary>
        public void Error()
        {
        }
    }
    /// <summary>
    /// 入口类型
    /// </summary>
    public enum EntranceType
    {
        /// <summary>
        /// Each value selects one ConnectManager loader in internal_UnityStart.
        /// </summary>
        Normal,
        AR,
        ARSetting
    }
    #endregion
}
