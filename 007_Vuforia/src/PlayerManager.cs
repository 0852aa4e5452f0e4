/*
 * Keeps one long-lived player object that collects the manager components from a single container
 * and registers the scene names. It also decides which player controller (Camera, Gyroscope, Eyes
 * or Peripheral) drives the view. Awake builds the reactive properties and caches the managers,
 * and Start wires the subscriptions before loading the first scene. The AR, cursor-tracking,
 * screen-mode and peripheral subscriptions act only while entranceScene is true, and each
 * recomputes controllerType and re-targets rotateCamera. Two nested record classes keep the last
 * selected device and the scene and screen mode to return to after a peripheral connects.
 */
using DG.Tweening;
using HRKit.Player;
using HRKit.Player.Internal;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// HR播放器统一管理类
/// </summary>
public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// Scene names registered with switchSceneManager in Start; LoadScene expects one of these, as
    /// in the closing LoadScene(MEDIA_JUMPER) call.
    /// </summary>
    public const string AR_MODE = "AR Mode";
    public const string AR_SETTING = "AR Setting";
    public const string CALIBRATION_SCENE = "Calibration Scene";
    public const string MEDIA_JUMPER = "Media Jumper";
    public const string START_SCENE = "Start Scene";
    public const string VR_MODEL_BASE = "VR Model Base";
    public const string VR_MODEL_HRPACKAGE_MODEL = "VR Model HRPackage Model";
    public const string VR_VIDEO = "VR Video";
    public const string VR_VIDEO_360 = "VR Video 360";

    /// <summary>
    /// playerInfo.screenMode is the stored Single/Multiple state: SwitchScreenMode toggles it, and
    /// GetActureControllerType and SwitchAR read it.
    /// </summary>
    public PlayerInfo playerInfo;
    /// <summary>
    /// 多媒体信息
    /// </summary>
    public MediaInfo mediaInfo;
    /// <summary>
    /// Created in Awake, so any inspector value is replaced, and it starts at Single.
    /// </summary>
    public ReactiveProperty<ScreenMode> switchScreenModeEvent;
    /// <summary>
    /// Starts false in Awake and gates every subscription made in Start, so controller switching
    /// does nothing until a scene is entered.
    /// </summary>
    public BoolReactiveProperty entranceScene;
    public RotateCamera rotateCamera;
    /// <summary>
    /// GetController uses First, so each controller type it is asked for must be in this list.
    /// GetCurrentController expects exactly one entry with isActive set.
    /// </summary>
    public List<PlayerController> controllerList = new List<PlayerController>();
    public ReactiveProperty<PlayerControllerType> controllerType;
    /// <summary>
    /// Replaced in Start with a HomePage entry; the settings close handler resets pageType to
    /// HomePage.
    /// </summary>
    public ARModePageEntrance playedPageEntrance;
    public GameObject managersContainer;
    /// <summary>
    /// The serialized value is replaced by a fresh instance in Awake.
    /// </summary>
    [SerializeField]
    public SelectDeviceRecording selectDeviceRecording;
    [SerializeField]
    public ConnectPeripherEntranceRecording connectPeripherEntranceRecording;

    /// <summary>
    /// Combined with configManager.ARUsable in CanUsingAR, so AR is usable only when both are true;
    /// the settings close handler sets it back to true.
    /// </summary>
    public bool sceneARUseable = true;
    /// <summary>
    /// Each m_ manager field is filled in Awake by GetComponent on managersContainer and is null
    /// when that component is absent.
    /// </summary>
    private CalibrationSceneManager m_calibrationSceneManager;
    private ConfigManager m_configManager;
    private ConnectManager m_connectManager;
    private CursorManager m_cursorManager;
    private EyesAimManager m_eyesAimManager;
    private LoadingUIManager m_loadingUIManager;
    private ModelFileManager m_modelFileManager;
    private PeripheralConnectManager m_peripheralConnectManager;
    private PeripheralManager m_peripheralManager;
    private ResourceManager m_resourceManager;
    private SettingManager m_settingManager;
    private SwitchSceneManager m_switchSceneManager;
    private WebDataManager m_webDataManager;

    public BoolReactiveProperty switchARUseable
    {
        get;
        private set;
    }

    /// <summary>
    /// Raised by Calibration after rotateCamera has been calibrated.
    /// </summary>
    public event Action calibration;
    public event Action loadMainAssetComplete;

    public CalibrationSceneManager calibrationSceneManager
    {
        get
        {
            return m_calibrationSceneManager;
        }
    }
    /// <summary>
    /// 配置管理
    /// </summary>
    public ConfigManager configManager
    {
        get
        {
            return m_configManager;
        }
    }
    /// <summary>
    /// 连接管理
    /// </summary>
    public ConnectManager connectManager
    {
        get
        {
            return m_connectManager;
        }
    }
    /// <summary>
    /// 光标管理
    /// </summary>
    public CursorManager cursorManager
    {
        get
        {
            return m_cursorManager;
        }
    }
    /// <summary>
    /// 视线瞄准管理
    /// </summary>
    public EyesAimManager eyesAimManager
    {
        get
        {
            return m_eyesAimManager;
        }
    }
    /// <summary>
    /// 加载UI管理
    /// </summary>
    public LoadingUIManager loadingUIManager
    {
        get
        {
            return m_loadingUIManager;
        }
    }
    /// <summary>
    /// 模型文件管理
    /// </summary>
    public ModelFileManager modelFileManager
    {
        get
        {
            return m_modelFileManager;
        }
    }
    /// <summary>
    /// 外设连接管理
    /// </summary>
    public PeripheralConnectManager peripheralConnectManager
    {
        get
        {
            return m_peripheralConnectManager;
        }
    }
    /// <summary>
    /// 外设管理
    /// </summary>
    public PeripheralManager peripheralManager
    {
        get
        {
            return m_peripheralManager;
        }
    }
    /// <summary>
    /// 资源管理
    /// </summary>
    public ResourceManager resourceManager
    {
        get
        {
            return m_resourceManager;
        }
    }
    /// <summary>
    /// 设置管理
    /// </summary>
    public SettingManager settingManager
    {
        get
        {
            return m_settingManager;
        }
    }
    /// <summary>
    /// 场景切换管理
    /// </summary>
    public SwitchSceneManager switchSceneManager
    {
        get
        {
            return m_switchSceneManager;
        }
    }
    /// <summary>
    /// WEB数据管理
    /// </summary>
    public WebDataManager webDataManager
    {
        get
        {
            return m_webDataManager;
        }
    }

    private Transform m_transform;

    /// <summary>
    /// 播放器实例对象
    /// </summary>
    public static PlayerManager Instance
    {
        // Falls back to FindObjectOfType when called before this object's Awake has assigned
        // instance.
        get
        {
            if (instance == null)
                instance = FindObjectOfType<PlayerManager>();

            return instance;
        }
    }

    /// <summary>
    /// Set in Awake from rotateCamera.rotater and read by the Facing* methods; calibratinDirection
    /// is only set in Start, so FacingRight and FacingLeft need Start to have run.
    /// </summary>
    private Transform rotater;
    private Transform calibratinDirection;
    /// <summary>
    /// Cache for AddManager and GetManager, keyed by the caller's string rather than by type.
    /// </summary>
    private Dictionary<string, object> managers = new Dictionary<string, object>();

    private static PlayerManager instance;
    /// <summary>
    /// 标识是否为测试项目
    /// </summary>
    public bool isTestProject;
    /// <summary>
    /// Holds the single useableRotate subscription; it is disposed before each new one so that
    /// entering scenes repeatedly leaves only one listener.
    /// </summary>
    private IDisposable baseSceneManagerDisposable;

    #region MonoBehaviour Functions

    private void Awake()
    {
        // Logs the player version on startup.
        Debug.Log("播放器版本: 1.2.2");
        if(isTestProject)
        {
            Debug.LogError("当前为测试项目");
        }
        // Set here as well as lazily in Instance, so later lookups return this object.
        instance = this;
        Application.targetFrameRate = 60;
        // Keeps the player alive across the scene loads done through switchSceneManager.
        DontDestroyOnLoad(gameObject);

        // These must exist before Start subscribes to them; the defaults are Single mode with the
        // Camera controller.
        entranceScene = new BoolReactiveProperty(false);
        switchScreenModeEvent = new ReactiveProperty<ScreenMode>(ScreenMode.Single);
        controllerType = new ReactiveProperty<PlayerControllerType>(PlayerControllerType.Camera);

        var cameraRotaterObj = rotateCamera.cameraRotater.gameObject;
        // The child must exist under this exact name, because .gameObject is read directly from
        // the FindChild result.
        var childCanvasObj = rotateCamera.cameraRotater.FindChild("Extension UI Container(Destroy Except)").gameObject;
        var dontDestroyOneCanvasObj = GameObject.Find("Extension Don Destroy Container");
        PlayerInvoke.Invoke("Player Data Init", cameraRotaterObj, childCanvasObj, dontDestroyOneCanvasObj);
        PlayerInvoke.Invoke("Perpheral_Init");
        m_transform = transform;
        rotater = rotateCamera.rotater;
        // Fresh recordings overwrite any serialized values.
        selectDeviceRecording = new SelectDeviceRecording();
        connectPeripherEntranceRecording = new ConnectPeripherEntranceRecording();

        m_calibrationSceneManager = managersContainer.GetComponent<CalibrationSceneManager>();
        m_configManager = managersContainer.GetComponent<ConfigManager>();
        m_connectManager = managersContainer.GetComponent<ConnectManager>();
        m_cursorManager = managersContainer.GetComponent<CursorManager>();
        m_eyesAimManager = managersContainer.GetComponent<EyesAimManager>();
        m_loadingUIManager = managersContainer.GetComponent<LoadingUIManager>();
        m_modelFileManager = managersContainer.GetComponent<ModelFileManager>();
        m_peripheralConnectManager = managersContainer.GetComponent<PeripheralConnectManager>();
        m_peripheralManager = managersContainer.GetComponent<PeripheralManager>();
        m_resourceManager = managersContainer.GetComponent<ResourceManager>();
        m_settingManager = managersContainer.GetComponent<SettingManager>();
        m_switchSceneManager = managersContainer.GetComponent<SwitchSceneManager>();
        m_webDataManager = managersContainer.GetComponent<WebDataManager>(); 
    }

    private void Start()
    {
        calibratinDirection = rotateCamera.cameraRotater.FindChild("Calibration Direction");

        //场景注册
        switchSceneManager.RegisterScene(AR_MODE);
        switchSceneManager.RegisterScene(AR_SETTING);
        switchSceneManager.RegisterScene(CALIBRATION_SCENE);
        switchSceneManager.RegisterScene(MEDIA_JUMPER);
        switchSceneManager.RegisterScene(START_SCENE);
        switchSceneManager.RegisterScene(VR_MODEL_BASE);
        switchSceneManager.RegisterScene(VR_MODEL_HRPACKAGE_MODEL);
        switchSceneManager.RegisterScene(VR_VIDEO);
        switchSceneManager.RegisterScene(VR_VIDEO_360);
        //AR事件监听 光标追踪
        cursorManager.isTracking.Where(__ => entranceScene.Value && CanUsingAR()).Subscribe(__ =>
        {

            //当前使用的 Eyes 切换时 管理controllerType
            if (GetCurrentController().controllerType == PlayerControllerType.Eyes)
            {
                PlayerControllerType tempType = __ ? PlayerControllerType.Eyes : PlayerControllerType.Gyroscope;
                controllerType.Value = tempType;
                GetController(PlayerControllerType.Eyes).actualControllerType.Value = tempType;
                PlayerInvoke.Invoke("HR_Controller_Type", controllerType.Value);
            }
        });

        //AR使用配置
        configManager.ARUsable.Where(__ => entranceScene.Value).Subscribe(__ =>
        {
            // AR switching also needs the scene flag; the rotate target is then refreshed because
            // SwitchAR may have changed which controller is active.
            SwitchAR(__ && sceneARUseable);
            rotateCamera.SetRotateTarget(GetCurrentController().cameraContainer);
            rotateCamera.UseRotate(BaseSceneManager.Instance.useableRotate.Value && BaseSceneManager.Instance.RotateEnable());
            PlayerData.cursorData.ResetDefault();
        });

        //二维三维事件
        switchScreenModeEvent.Where(__ => entranceScene.Value).Subscribe(__ =>
        {
            rotateCamera.SetRotateTarget(GetCurrentController().cameraContainer);
            rotateCamera.UseRotate(BaseSceneManager.Instance.RotateEnable() && BaseSceneManager.Instance.useableRotate.Value);

            PlayerInvoke.Invoke("HR_Screen_Mode", (int)playerInfo.screenMode);
        });

        // Runs each time entranceScene becomes true, to push the stored state into the newly
        // entered scene.
        entranceScene.Where(__ => entranceScene.Value).Subscribe(__ =>
        {
            configManager.SynchronizeARUseabled();
            rotateCamera.SetRotateTarget(GetCurrentController().cameraContainer);

            if (baseSceneManagerDisposable != null)
                baseSceneManagerDisposable.Dispose();
            // A UniRx ReactiveProperty emits its current value on subscribe, so rotation is
            // applied at once and again on each later change.
            baseSceneManagerDisposable = BaseSceneManager.Instance.useableRotate.Subscribe(___ =>
            {
                rotateCamera.UseRotate(BaseSceneManager.Instance.RotateEnable() && ___);
            });
            // ReactiveProperty skips equal values, so the subscription above may not fire; the
            // explicit HR_Screen_Mode invoke below makes sure the mode is always sent.
            switchScreenModeEvent.Value = playerInfo.screenMode;
            controllerType.Value = GetActureControllerType();
            PlayerInvoke.Invoke("HR_Screen_Mode", (int)playerInfo.screenMode);
            PlayerInvoke.Invoke("HR_Controller_Type", controllerType.Value);
        });

        settingManager.settingRotateButtonOnClick += (FunctionButtonType type) =>
        {
            switch (type)
            {
                case FunctionButtonType.CALIBRATION:
                    Calibration();
                    break;

                case FunctionButtonType.SWITCH_VIRTUAL:
                    // Toggling the config value triggers the ARUsable subscription above, which
                    // performs the actual controller switch.
                    configManager.SetARUseabled(!configManager.ARUsable.Value);
                    break;
            }
        };
        settingManager.settingRotateButton2DOnClick += (FunctionButton2DType type) =>
        {
            switch (type)
            {
                case FunctionButton2DType.CALIBRATION:
                    Calibration();
                    break;

                case FunctionButton2DType.SWITCH_SCREEN:
                    SwitchScreenMode();
                    break;
            }
        };
        settingManager.closeEvent += () =>
        {
            ////规定关闭setting面板后 请求AR
            sceneARUseable = true;
            playedPageEntrance.pageType = PageType.HomePage;
            loadingUIManager.Loading(false);
            selectDeviceRecording.Reset();
        };

        // Assigned after the close handler is attached; the handler only reads it when settings
        // are closed later.
        playedPageEntrance = new ARModePageEntrance(PageType.HomePage, string.Empty, 0);
        // When a peripheral pad becomes usable while the Eyes controller runs with AR, AR is
        // turned off, for example value true leads to ARUsable false. The controller type is then
        // recomputed, and GetHeadControllerType prefers Peripheral.
        peripheralManager.padInteractable.Where(__ => entranceScene.Value).Subscribe((value) =>
        {
            //HR ControllerType
            //config
            if (GetCurrentController().controllerType == PlayerControllerType.Eyes && CanUsingAR())
            {
                configManager.ARUsable.Value = !value;
            }
            controllerType.Value = GetActureControllerType();

        });

        HRKitBinding.Init();
        VersionUtils.versionErrorEvent += (error) =>
        {
            Debug.LogError("版本错误 :" + error.ToString());
        };
        // Loaded last so that every subscription and scene registration exists before the first
        // scene starts.
        LoadScene(MEDIA_JUMPER);
    }

    #endregion

    #region public functions

    public PlayerController GetController(PlayerControllerType controllerType)
    {
        // First throws InvalidOperationException when no controller of that type is in the list.
        return controllerList.First(__ => __.controllerType == controllerType);
    }

    public PlayerController GetCurrentController()
    {
        // If both Eyes and Gyroscope are active, for example, this logs "Eyes|Gyroscope|" and
        // returns null; with none active it also returns null.
        var controllers = controllerList.Where(__ => __.isActive).ToList();
        if (controllers.Count > 1)
        {
            var types = string.Empty;
            controllers.ForEach(__ => types += __.controllerType.ToString() + "|");
            Debug.LogErrorFormat("多个摄像机使用 {0}", types);
            return null;
        }
        else if (controllers.Count == 0)
        {
            Debug.LogError("当前无摄像机使用");
            return null;
        }
        return controllers[0];
    }

    /// <summary>
    /// 射线
    /// </summary>
    /// <returns></returns>
    public Ray GetRay()
    {
        // Relies on GetCurrentController returning a controller, which needs exactly one to be
        // active.
        return GetCurrentController().GetRay();
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="name">场景名</param>
    /// <param name="complete">加载完毕回调</param>
    /// <param name="entranceSceneAction">进入场景回调</param>
    /// <param name="autoEnterScene">自动进入场景</param>
    public void LoadScene(string name, Action complete = null, Action entranceSceneAction = null, bool autoEnterScene = true)
    {
        if (entranceScene.Value)
        {
            // The current base scene is escaped first when a scene is already entered, before the
            // next load begins.
            BaseSceneManager.Instance.Escape();
        }
        switchSceneManager.BeginLoad(name, complete, entranceSceneAction, autoEnterScene);
    }
    /// <summary>
    /// 切换屏幕模式
    /// </summary>
    public void SwitchScreenMode()
    {
        // Ignored outside an entered scene.
        if (!entranceScene.Value)
        {
            return;
        }

        // playerInfo is updated first because GetActureControllerType reads it; going from
        // Multiple to Single, for example, gives Camera.
        playerInfo.screenMode = playerInfo.screenMode == ScreenMode.Multiple ? ScreenMode.Single : ScreenMode.Multiple;
        controllerType.Value = GetActureControllerType();
        PlayerInvoke.Invoke("HR_Controller_Type", controllerType.Value);

        switch (playerInfo.screenMode)
        {
            case ScreenMode.Single:
                InitPlatform(ScreenMode.Single, true);
                break;

            case ScreenMode.Multiple:
                InitPlatform(ScreenMode.Multiple, true);
                break;
        }

        // Raised last so subscribers re-target rotation to the controller that InitPlatform just
        // activated.
        switchScreenModeEvent.Value = playerInfo.screenMode;
    }

    /// <summary>
    /// With value true, the other mode's controllers are shut down before this mode's controller
    /// starts; with value false, this mode's controllers are only shut down.
    /// </summary>
    public void InitPlatform(ScreenMode screenMode, bool value)
    {
        Debug.LogWarningFormat("设置{0}==>{1}", screenMode.ToString(), value ? "开" : "关");
        switch (screenMode)
        {
            case ScreenMode.Single:
                if (value)
                {
                    DeinitMultipleCamera();
                    GetController(PlayerControllerType.Camera).Init();
                }
                else
                {
                    GetController(PlayerControllerType.Camera).Deinit();
                }
                break;

            case ScreenMode.Multiple:
                if (value)
                {
                    GetController(PlayerControllerType.Camera).Deinit();
                    InitMultipleCamera();
                }
                else
                {
                    DeinitMultipleCamera();
                }
                break;
        }
    }

    public void DeinitPlatform()
    {
        // Reads GetCurrentController twice, so exactly one controller must be active.
        Debug.LogWarningFormat("设置{0}==>{1}", GetCurrentController().controllerType.ToString(), "关");
        GetCurrentController().Deinit();
    }

    /// <summary>
    /// 矫正方向
    /// </summary>
    public void Calibration()
    {
        rotateCamera.Calibration();
        if (calibration != null)
        {
            calibration();
        }
    }
    /// <summary>
    /// 加载3DScene的时候 切换旋转模式
    /// </summary>
    public void SwitchRotate()
    {
        // Delegates rotation switching to the current base scene, and only once a scene is
        // entered.
        if (!entranceScene.Value)
        {
            return;
        }
        BaseSceneManager.Instance.SwitchRotate();
    }

    public Vector3 FacingDirection()
    {
        return rotater.forward;
    }

    public Quaternion FacingRotation()
    {
        return rotater.rotation;
    }

    public Vector3 FacingEulerAngles()
    {
        return rotater.localEulerAngles;
    }

    /// <summary>
    /// Uses the calibration direction transform rather than rotater, so left and right follow the
    /// calibrated heading.
    /// </summary>
    public Vector3 FacingRight()
    {
        return calibratinDirection.right;
    }

    public Vector3 FacingLeft()
    {
        return -calibratinDirection.right;
    }

    public Vector3 Position()
    {
        return m_transform.position;
    }

    public bool CanUsingAR()
    {
        return configManager.ARUsable.Value && sceneARUseable;
    }

    public bool CanUsingNet()
    {
        return connectManager.NetUseabled();
    }
    /// <summary>
    /// The loading UI is hidden before listeners are told the main asset is ready.
    /// </summary>
    public void MainAssetLoadComplete()
    {
        loadingUIManager.Loading(false);
        if (loadMainAssetComplete != null)
        {
            loadMainAssetComplete();
        }
    }

    /// <summary>
    /// 单个special manager 如 playerBackgroundChanger、senorSensitiveUICreator
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T AddManager<T>(string typeName) where T : Component
    {
        // The first call for a name stores whatever GetComponent finds on managersContainer
        // (nothing is added); later calls return the cached object cast to T, regardless of which
        // T was passed.
        object managerType = null;
        managers.TryGetValue(typeName, out managerType);
        if (managerType != null)
        {
            return (T)managerType;
        }
        managers.Add(typeName, managersContainer.GetComponent(typeof(T)));
        return (T)managers[typeName];
    }

    /// <summary>
    /// 获取单个manager
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="typeName"></param>
    /// <returns></returns>
    public T GetManager<T>(string typeName) where T : class
    {
        // Returns null for an unknown name; the cast to T throws if the stored object is of
        // another type.
        if (!managers.ContainsKey(typeName))
        {
            return null;
        }
        object managerType = null;
        managers.TryGetValue(typeName, out managerType);
        return (T)managerType;
    }
    
    #endregion

    #region private function

    /// <summary>
    /// 初始化多个摄像机
    /// </summary>
    private void InitMultipleCamera()
    {
        // Multiple mode uses Eyes when AR is usable and Gyroscope otherwise, shutting the other
        // down first; the Peripheral controller is not touched here.
        if (CanUsingAR())
        {
            GetController(PlayerControllerType.Gyroscope).Deinit();
            GetController(PlayerControllerType.Eyes).Init();
        }
        else
        {
            GetController(PlayerControllerType.Eyes).Deinit();
            GetController(PlayerControllerType.Gyroscope).Init();
        }
    }

    private void DeinitMultipleCamera()
    {
        // Only active controllers are shut down, so calling this when nothing runs has no effect.
        if (GetController(PlayerControllerType.Eyes).isActive)
        {
            GetController(PlayerControllerType.Eyes).Deinit();
        }
        if (GetController(PlayerControllerType.Gyroscope).isActive)
        {
            GetController(PlayerControllerType.Gyroscope).Deinit();
        }
    }

    /// <summary>
    /// Has no effect outside an entered scene or in Single mode, where the Camera controller is
    /// always used.
    /// </summary>
    private void SwitchAR(bool useAR)
    {
        if (!entranceScene.Value)
        {
            return;
        }
        //2D时 当前切换无效
        if (playerInfo.screenMode == ScreenMode.Single)
        {
            return;
        }
        if (useAR)
        {
            GetController(PlayerControllerType.Gyroscope).Deinit();
            GetController(PlayerControllerType.Eyes).Init();
        }
        else
        {
            GetController(PlayerControllerType.Eyes).Deinit();
            GetController(PlayerControllerType.Gyroscope).Init();
        }
    }

    private PlayerControllerType GetActureControllerType()
    {
        if (playerInfo.screenMode == ScreenMode.Single)
        {
            return PlayerControllerType.Camera;
        }
        else
        {
            return GetHeadControllerType();
        }
    }

    /// <summary>
    /// Priority order: a usable peripheral pad wins, then Eyes while the cursor is tracking, and
    /// Gyroscope otherwise.
    /// </summary>
    private PlayerControllerType GetHeadControllerType()
    {
        if (peripheralManager.padInteractable.Value)//假如外设存在先使用外设
        {
            return PlayerControllerType.Peripheral;
        }
        else if (cursorManager.isTracking.Value)
        {
            return PlayerControllerType.Eyes;//假如外设不存在 判断是否处于AR模式
        }
        return PlayerControllerType.Gyroscope;
    }

    private bool ContainManager(string name)
    {
        bool haveManager = false;
        haveManager = managers.ContainsKey(name);
        return haveManager;
    }
    #endregion

    /// <summary>
    /// 添加设备连接记录
    /// </summary>
    [Serializable]
    public class SelectDeviceRecording
    {
        /// <summary>
        /// 原始消息
        /// </summary>
        public string rawMessage;
        /// <summary>
        /// 设备名称
        /// </summary>
        public string deviceName;
        /// <summary>
        /// Mac地址
        /// </summary>
        public string deviceMac;
        /// <summary>
        /// 配置文件中
        /// </summary>
        public string configPath;
        /// <summary>
        /// Taken from the first enum name found inside deviceName; it keeps its previous value when
        /// none matches.
        /// </summary>
        public PlayerControllerPeripheralType peripheralType;

        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="rawMessage">原始消息</param>
        /// <param name="configPath">配置路径</param>
        public void SetRecording(string rawMessage, string configPath)
        {
            this.rawMessage = rawMessage;
            var strArray = rawMessage.Split('_');
            deviceName = strArray[0];
            deviceMac = strArray[1];
            this.configPath = configPath;
            // Enum.GetNames returns names in value order, so the first name found as a substring
            // of deviceName decides the type.
            foreach (var enumName in Enum.GetNames(typeof(PlayerControllerPeripheralType)))
            {
                if (deviceName.Contains(enumName))//deviceName 连接外设时会把外设类型先发送
                {
                    peripheralType = (PlayerControllerPeripheralType)Enum.Parse(typeof(PlayerControllerPeripheralType), enumName);
                    break;
                }
            }
        }

        /// <summary>
        /// Called by the settings close handler to clear the device selection.
        /// </summary>
        public void Reset()
        {
            rawMessage = string.Empty;
            deviceName = string.Empty;
            deviceMac = string.Empty;
            configPath = string.Empty;
            peripheralType = PlayerControllerPeripheralType.None;
        }
    }

    /// <summary>
    /// 连接外设场景记录
    /// </summary>
    [Serializable]
    public class ConnectPeripherEntranceRecording
    {
        /// <summary>
        /// 场景名称
        /// </summary>
        public string sceneName;
        /// <summary>
        /// 多屏模式
        /// </summary>
        public ScreenMode screenMode;
        public void SetRecording(ScreenMode screenMode, string sceneName)
        {
            this.screenMode = screenMode;
            this.sceneName = sceneName;
        }

        /// <summary>
        /// Restores the recorded screen mode before handing the scene to the calibration check;
        /// with no recorded scene, it logs and returns.
        /// </summary>
        public void EntranceScene()
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                Debug.LogError("场景为空");
                return;
            }
            PlayerManager.Instance.playerInfo.screenMode = screenMode;
            PlayerManager.Instance.calibrationSceneManager.CheckCalibration(sceneName);
        }
    }
}
