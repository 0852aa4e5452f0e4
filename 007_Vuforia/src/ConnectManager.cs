/*
 * Bridges the Unity scene and a host side reached through ILoadInformation, ISceneController and
 * IPeripheral components on the same GameObject, forwarding most calls straight to them. Start
 * creates the viewer parameter file and the two callback tables, then after half a second calls
 * StartLoadMedia. Media playback runs through ILoadInformations: SetMediaInfo parses a
 * semicolon-separated message into MediaInfo, optionally fills it from a web request, and
 * LoadScene then opens the model or video entry. File transfers are tracked by id: callers
 * register state, progress and completion callbacks, the host is notified, and its replies arrive
 * through InvokeInternal, which dispatches them to the stored callbacks.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using HRKit;
using UniRx;

/// <summary>
/// 连接管理
/// </summary>
public class ConnectManager : MonoBehaviour {


    /// <summary>
    /// 播放器信息
    /// </summary>
    public PlayerInfo playerInfo;
    /// <summary>
    /// 播放媒体信息
    /// </summary>
    public MediaInfo mediaInfo;

    /// <summary>
    /// Keys accepted by InvokeInternal; any other key is logged as an error.
    /// </summary>
    public const string FILE_STATE_COMMAND = "File State Command";
    public const string FILE_PROGRESS_COMMAND = "File Progress Command";
    public const string FILE_COMPLETE_COMMAND = "File Complete Command";

    public const string PERPHERAL_STATE_COMMAND = "Peripheral State Command";
    /// <summary>
    /// Callback tables keyed by file id and created in Start, so registration and InvokeInternal
    /// need Start to have run. State callbacks live in fileUpdateState; progress and completion
    /// share fileUpdateProgress.
    /// </summary>
    private Dictionary<int, FileUpdate> fileUpdateState;
    private Dictionary<int, FileUpdate> fileUpdateProgress;

    private ILoadInformation loadInformation;
    private ISceneController sceneController;
    private IPeripheral peripheral;

    public ILoadInformation LoadInformation
    {
        get
        {
            return loadInformation;
        }
    }

    public ISceneController SceneController
    {
        get
        {
            return sceneController;
        }
    }

    public IPeripheral Peripheral
    {
        get
        {
            return peripheral;
        }
    }

    private void Awake()
    {
        // Each forwarding method below needs the matching interface component to be present on
        // this GameObject.
        loadInformation = GetComponent<ILoadInformation>();
        sceneController = GetComponent<ISceneController>();
        peripheral = GetComponent<IPeripheral>();
    }

    void Start() {
        ViewerParameters.CreateParameterFile(PathData.viewerParameterPath);
        fileUpdateState = new Dictionary<int, FileUpdate>();
        fileUpdateProgress = new Dictionary<int, FileUpdate>();
        // StartLoadMedia runs 0.5 s later, called by name through Invoke, and passes on to the
        // host's internal_UnityStart.
        Invoke("StartLoadMedia", 0.5f);
    }

    public void LoadViewerParameters()
    {

    }

    /// <summary>
    /// 载入播放信息
    /// </summary>
    public void LoadInformations() {
        // The peripheral manager's temporary devices are cleared, and the screen mode is taken
        // from the host's player string before the media coroutine starts, so LoadScene sees the
        // new mode.
        PlayerManager.Instance.peripheralManager.ClearDevicesTemp();
        SetPlayerInformation( loadInformation.internal_GetLoadPlayerModeInformation());
        StartCoroutine(ILoadInformations(loadInformation.internal_GetMediaInfo()));
    }

    /// <summary>
    /// 退出操作,执行转发消息
    /// </summary>
    public void EscapeAction()
    {
        sceneController.internal_Escape();
    }

    /// <summary>
    /// 播放视频
    /// </summary>
    /// <param name="message">路径数据</param>
    public void PlayMedia(string message)
    {
        // Unlike LoadInformations, the screen mode is forced to Multiple rather than read from the
        // host.
        PlayerManager.Instance.playerInfo.screenMode = ScreenMode.Multiple;
        StartCoroutine(ILoadInformations(message));
    }
    /// <summary>
    /// 载入上次选择的播放器类型
    /// </summary>
    /// <returns></returns>
    public int LoadSelectViewerIndex() {
        return loadInformation.internal_GetSelectViewerIndex();
    }

    /// <summary>
    /// 设置亮度
    /// </summary>
    /// <param name="value"></param>
    public void SetLightAction(float value) {
        sceneController.internal_SetLight(value);
    }

    /// <summary>
    /// 设置音量
    /// </summary>
    /// <param name="value"></param>
    public void SetVolumeAction(float value) {
        sceneController.internal_SetVolume(value);
    }
    /// <summary>
    /// 加载亮度
    /// </summary>
    /// <returns></returns>
    public float LoadLight() {
        return loadInformation.internal_GetLight();
    }

    /// <summary>
    /// 加载音量
    /// </summary>
    /// <returns></returns>
    public float LoadVolume() {
        return loadInformation.internal_GetVolume();
    }

    /// <summary>
    /// 加载AR入口
    /// </summary>
    public void LoadAREntrance() {
        // The entry is recorded as Multiple with the "AR Mode" label; when peripherals are usable,
        // entering waits for the connection check's callback, otherwise it happens at once.
        PlayerManager.Instance.connectPeripherEntranceRecording.SetRecording(ScreenMode.Multiple, "AR Mode");
        if (PlayerManager.Instance.configManager.GetPeripheralUseable())
        {

            PlayerManager.Instance.peripheralConnectManager.CheckPeripheralConnecting(HRKit.Player.Internal.PlayerControllerPeripheral.AllPeripheralType(), false, (deviceName) => {
                PlayerManager.Instance.connectPeripherEntranceRecording.EntranceScene();
            });
        }
        else
        {
            PlayerManager.Instance.connectPeripherEntranceRecording.EntranceScene();
        }
    }

    /// <summary>
    /// 加载AR设置
    /// </summary>
    public void LoadARSetting() {
        PlayerManager.Instance.playerInfo.screenMode = ScreenMode.Multiple;
        PlayerManager.Instance.calibrationSceneManager.CheckCalibration("AR Setting", null, null);
    }


    /// <summary>
    /// 获取用户ID
    /// </summary>
    /// <returns></returns>
    public string GetUserID() {
        return sceneController.internal_GetUserID();
    }

    /// <summary>
    /// 获取本地文件路径
    /// </summary>
    /// <param name="fileType">0播放文件 1背景模型 2背景图片</param>
    /// <returns></returns>
    public string GetLocalFilePath(int fileType) {
       return sceneController.internal_GetLocalFilePath(fileType);
    }
    #region 需要上传播放信息
    /// <summary>
    /// 开始加载媒体
    /// </summary>
    public void StartLoadMedia()
    {
        Debug.Log("Unity Start");
        sceneController.internal_UnityStart();
    }
    /// <summary>
    /// 临时文件路径
    /// </summary>
    /// <returns></returns>
    public string TempPath()
    {
        return loadInformation.internal_TempPath();
    }

    public void internal_FileInformation(int fileId, FileUpdate.State state)
    {
        // One id holds at most one state callback: a second registration overwrites the first, and
        // the host is told each time.
        if (!fileUpdateState.ContainsKey(fileId))
        {
            fileUpdateState.Add(fileId, new FileUpdate()
            {
                state = state
            });
        }
        else
        {
            fileUpdateState[fileId].state = state;
        }
        loadInformation.internal_FileInformation(fileId);
    }

    public void internal_FileInformationClear(int fileId)
    {
        // Only the callback is cleared; the entry stays, so a later state reply for this id is
        // still consumed and removed without calling anything.
        if (fileUpdateState.ContainsKey(fileId))
        {
            fileUpdateState[fileId].state = null;
        }
    }

    public void internal_FileUpdate(int fileId, FileUpdate.Progress progress, FileUpdate.Complete complete)
    {
        // Progress and completion callbacks are stored and replaced together, then the host is
        // asked to send updates for this id.
        if (!ContainFileUpdateProgress(fileId))
        {
            fileUpdateProgress.Add(fileId, new FileUpdate()
            {
                progress = progress,
                complete = complete
            });
        }
        else
        {
            fileUpdateProgress[fileId].progress = progress;
            fileUpdateProgress[fileId].complete = complete;
        }
        loadInformation.internal_FileUpdate(fileId);
    }

    public void ClearFileUpdateCallback()
    {
        // Callbacks are nulled in place rather than entries removed, which keeps the Keys
        // enumeration valid; replies arriving afterwards still clear their state and completion
        // entries.
        foreach (var fileId in fileUpdateState.Keys)
        {
            fileUpdateState[fileId].state = null;
        }
        foreach (var fileId in fileUpdateProgress.Keys)
        {
            fileUpdateProgress[fileId].progress = null;
            fileUpdateProgress[fileId].complete = null;
        }
    }
    #endregion



    /// <summary>
    /// 转发
    /// </summary>
    /// <param name="key"></param>
    /// <param name="messages"></param>
    public void InvokeInternal(string key, params object[] messages)
    {
        // Messages are unboxed with exact casts, so the host must send these layouts: state [int
        // id, int, string], progress [int id, float], complete [int id, string]; a boxed value of
        // another type throws InvalidCastException.
        switch (key)
        {
            case FILE_STATE_COMMAND:
                int stateFileId = (int)messages[0];
                // A state reply is one-shot: the callback runs if still set and the entry is then
                // removed, so a second reply for the same id is ignored.
                if (ContainFileUpdate(stateFileId))
                {
                    FileUpdate.State stateFill = GetFileUpdate(stateFileId).state;
                    if (stateFill != null)
                    {
                        stateFill((int)messages[0],(int)messages[1], messages[2] as string);
                    }
                    fileUpdateState.Remove(stateFileId);
                }
                
                break;
            case FILE_PROGRESS_COMMAND:
                int progressFileId = (int)messages[0];
                // Progress keeps its entry so it can fire many times until completion removes it.
                // Example: progress 0.3, then 0.7, then complete gives two progress calls and one
                // completion, after which further progress for that id is dropped.
                if (ContainFileUpdateProgress(progressFileId))
                {
                    FileUpdate.Progress progressFill = GetFileUpdateProgress(progressFileId).progress;
                    if (progressFill != null)
                    {
                        progressFill((int)messages[0], (float)messages[1]);
                    }
                }
                
                break;
            case FILE_COMPLETE_COMMAND:
                int completeFileId = (int)messages[0];
                if (ContainFileUpdateProgress(completeFileId))
                {
                    FileUpdate.Complete completeFill = GetFileUpdateProgress(completeFileId).complete;
                    if (completeFill != null)
                    {
                        completeFill((int)messages[0], (string)messages[1]);
                    }
                    fileUpdateProgress.Remove(completeFileId);
                }
                break;
            case PERPHERAL_STATE_COMMAND:
                // The whole message array is passed on unchanged to the peripheral manager.
                PlayerManager.Instance.peripheralManager.Invoke("Peripheral State", messages);
                break;
            default:
                Debug.LogErrorFormat("KEY:{0}不存在", key);
                break;
        }
    }

    /// <summary>
    /// 获取网络状态
    /// </summary>
    /// <returns></returns>
    public bool NetUseabled() {
        return loadInformation.internal_NetUseabled();
    }


    public void RigisterPeripheralCallback()
    {
        peripheral.internal_RigisterPeripheralCallback();
    }

    public void PeripheralScan() {
        peripheral.internal_PeripheralScan();
    }

    public void PeripheralSelect(string deviceName) {
        peripheral.internal_PeripheralSelect(deviceName);
    }

    public void PeripheralState(string deviceName) {
        peripheral.internal_PeripheralState(deviceName);
    }

    public void PeripheralScanStop() {
        peripheral.internal_PeripheralScanStop();
    }

    #region 私有
    /// <summary>
    /// 加载场景
    /// </summary>
    private void LoadScene() {
        // Video and _360Video follow the same path and differ only in the recorded label; any
        // other media type opens nothing.
        switch (mediaInfo.mediaType)
        {
            case MediaType.Model:
                //加载模型界面
                PlayerManager.Instance.modelFileManager.LoadModel();
                break;
            case MediaType.Video:
                //加载播放界面
                PlayerManager.Instance.connectPeripherEntranceRecording.SetRecording(PlayerManager.Instance.playerInfo.screenMode, "VR Video");
                // Entering waits for the peripheral check only in Multiple mode with peripherals
                // enabled; the loading screen is shown just before entering in both paths.
                if (PlayerManager.Instance.playerInfo.screenMode == ScreenMode.Multiple && PlayerManager.Instance.configManager.GetPeripheralUseable())
                {
                    PlayerManager.Instance.peripheralConnectManager.CheckPeripheralConnecting(HRKit.Player.Internal.PlayerControllerPeripheral.AllPeripheralType(), false, (deviceName) => {
                        PlayerManager.Instance.loadingUIManager.Loading(true);
                        PlayerManager.Instance.connectPeripherEntranceRecording.EntranceScene();
                    });
                }
                else
                {
                    PlayerManager.Instance.loadingUIManager.Loading(true);
                    PlayerManager.Instance.connectPeripherEntranceRecording.EntranceScene();
                }
                break;
            case MediaType._360Video:
                //加载播放界面
                PlayerManager.Instance.connectPeripherEntranceRecording.SetRecording(PlayerManager.Instance.playerInfo.screenMode, "VR Video 360");
                if (PlayerManager.Instance.playerInfo.screenMode == ScreenMode.Multiple && PlayerManager.Instance.configManager.GetPeripheralUseable())
                {
                    PlayerManager.Instance.peripheralConnectManager.CheckPeripheralConnecting(HRKit.Player.Internal.PlayerControllerPeripheral.AllPeripheralType(), false, (deviceName) => {
                        PlayerManager.Instance.loadingUIManager.Loading(true);
                        PlayerManager.Instance.connectPeripherEntranceRecording.EntranceScene();
                    });
                }
                else
                {
                    PlayerManager.Instance.loadingUIManager.Loading(true);
                    PlayerManager.Instance.connectPeripherEntranceRecording.EntranceScene();
                }

                break;
        }
    }

    /// <summary>
    /// 载入信息
    /// </summary>
    /// <returns></returns>
    private IEnumerator ILoadInformations(string message) {
        
        // Waits for SetMediaInfo to finish, including any web request, before choosing a scene.
        yield return StartCoroutine(SetMediaInfo(message));

        LoadScene();
    }

    private IEnumerator SetMediaInfo(string message) {
        //设置播放的媒体信息
        //根据类型选择请求后台
        if (string.IsNullOrEmpty(message))
        {
            Debug.LogError("设置播放媒体信息错误");
            yield break;
        }
        // MediaInfo is built from the semicolon-separated fields; their meaning is set by
        // MediaInfo's constructor.
        string[] infos = message.Split(';');
        mediaInfo = new MediaInfo(infos);

        
        if (mediaInfo.loadMediaType == LoadMediaType.Net)
        {
            WebUtils.MediaDetail mediaDetail = null;
            bool answered = false;

            // The request callback sets a flag, and the loop yields one frame at a time until it
            // is set, with no time limit.
            PlayerManager.Instance.webDataManager.LoadMediaDetail(mediaInfo.fildID, (WebUtils.MediaDetail data) =>
            {
                mediaDetail = data;
                answered = true;
            });
            while (!answered)
                yield return null;
            // A null detail logs the id and ends the coroutine before PlayerManager.mediaInfo is
            // updated.
            if (mediaDetail == null)
            {
                Debug.LogError("媒体不存在: " + mediaInfo.fildID);
                yield break;
            }
            // The server's numeric type is cast straight to MediaType; only Video and Model take
            // ossUrl as their url, any other type keeps the url from the message.
            MediaType mediaType = (MediaType)mediaDetail.type;
            mediaInfo.mediaType = mediaType;
            switch (mediaType)
            {
                case MediaType.Video:

                    mediaInfo.url = mediaDetail.ossUrl;
                    if (mediaDetail.tags == 13)
                    {
                        //360视频
                        mediaInfo.mediaType = MediaType._360Video;
                    }
                    else
                    {
                        //平面视频
                        mediaInfo.mediaType = MediaType.Video;
                    }

                    break;
                case MediaType.Model:
                    mediaInfo.url = mediaDetail.ossUrl;
                    break;
            }
        }
        else if(mediaInfo.loadMediaType == LoadMediaType.Local)
        {
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(mediaInfo.url);
            // The extension is lowercased first, so "Scene.FBX" counts as Model while "clip.mp4"
            // falls to Video.
            if(fileInfo.Extension.ToLower() == ".hrpackage" || fileInfo.Extension.ToLower() == ".obj" || fileInfo.Extension.ToLower() == ".fbx")
            {
                mediaInfo.mediaType = MediaType.Model;
            }
            else
            {
                mediaInfo.mediaType = MediaType.Video;
            }
        }
        Debug.Log("Media Info\n"+mediaInfo.ToString());
        // Published to PlayerManager only at the end of a completed parse; LoadScene reads the
        // local mediaInfo field.
        PlayerManager.Instance.mediaInfo = mediaInfo;
    }



    private void SetPlayerInformation(string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            Debug.LogError("设置播放器信息错误");
            return;
        }
        // Only the first field is read, parsed as an integer ScreenMode, so "1;x" gives
        // (ScreenMode)1; int.Parse throws on a non-numeric first field.
        string[] args = message.Split(';');
        playerInfo = new PlayerInfo();
        playerInfo.screenMode = (ScreenMode)int.Parse(args[0]);
        Debug.Log("Player Info\n"+playerInfo.ToString());
        PlayerManager.Instance.playerInfo = playerInfo;
    }

    private FileUpdate GetFileUpdate(int fileId)
    {
        if (ContainFileUpdate(fileId))
        {
            return fileUpdateState[fileId];
        }
        // Returns null with an error log when no callback is registered for the id.
        Debug.LogErrorFormat("{0}更新绑定不存在", fileId);
        return null;
    }

    private FileUpdate GetFileUpdateProgress(int fileId)
    {
        if (ContainFileUpdateProgress(fileId))
        {
            return fileUpdateProgress[fileId];
        }
        Debug.LogErrorFormat("{0}更新绑定不存在", fileId);
        return null;
    }

    private bool ContainFileUpdate(int fileId)
    {
        return fileUpdateState.ContainsKey(fileId);
    }

    private bool ContainFileUpdateProgress(int fileId)
    {
        return fileUpdateProgress.ContainsKey(fileId);
    }
    #endregion

}
