/*
 * Loads a media package chosen through PlayerManager. A local file goes straight to LoadFile, and
 * a network one is first downloaded with WWW into FullName. LoadFile starts the peripheral check,
 * then either loads FBX/OBJ at once or, for HRPACKAGE, checks the version and extracts on a
 * background thread into modelRootPath. Extraction and peripheral connection each set a flag, and
 * whichever finishes second calls LoadScene, which runs at most once per LoadModel.
 * DeleteDecompressionFile, also run when settings close, stops the download, joins extraction and
 * removes the folder.
 */
using HRKit.Player;
using HRKit.Player.Internal;
using HRKit.Tools.Build;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using UniRx;
using UnityEngine;

public class ModelFileManager : MonoBehaviour
{
    public string modelRootPath { get; private set; }

    public HRPackageInformation hrPackageInformation;
    public HRAssetbundlePackageInfo assetBundlePackageInfo;
    /// <summary>
    /// Decoded again from hrPackageInformation.FullName on every access.
    /// </summary>
    public PackageComment packageComment
    {
        get
        {
            return HRPackageUtils.DecodePackageComment(hrPackageInformation.FullName);
        }
    }
    private Thread decompressionThread;
    private System.IDisposable downloadFileDisposable;
    private WWW www;

    /// <summary>
    /// decompressComplete and connectComplete gate LoadScene. Whichever of DecompressionComplete
    /// and PeripheralConnectComplete sets its flag second calls it, and loadScene limits it to one
    /// run per LoadModel.
    /// </summary>
    private bool decompressComplete;
    private bool connectComplete;
    private bool loadScene;

    public void LoadModel()
    {
        loadScene = false;
        decompressComplete = false;
        connectComplete = false;
        hrPackageInformation = new HRPackageInformation(PlayerManager.Instance.mediaInfo);

        // Extraction target. It ends with '/' because file names such as
        // SourceAssetbundleInfo.json are appended to it directly.
        modelRootPath = PlayerManager.Instance.connectManager.TempPath() + hrPackageInformation.Name + "/";
        PlayerInvoke.Invoke("HR_Package_Path", modelRootPath);
        switch (hrPackageInformation.loadMediaType)
        {
            case LoadMediaType.Local:
                if (!File.Exists(hrPackageInformation.URL))
                {
                    Debug.LogError("文件不存在 " + hrPackageInformation.URL);
                    return;
                }
                LoadFile();
                break;
            case LoadMediaType.Net:
                // Any earlier copy at FullName is removed, so the download writes a fresh file.
                if (File.Exists(hrPackageInformation.FullName))
                {
                    File.Delete(hrPackageInformation.FullName);
                }
                downloadFileDisposable = Observable.FromMicroCoroutine(IDownloadFile).Subscribe();
                break;
        }
    }
    public void DeleteDecompressionFile()
    {
        // Order matters: the download is stopped and the extraction thread joined before the
        // folder is deleted, so that thread has finished writing into it.
        InteruptDownload();
        if (decompressionThread != null)
        {
            decompressionThread.Join();
        }
        if (!string.IsNullOrEmpty(modelRootPath) && Directory.Exists(modelRootPath))
        {
            Directory.Delete(modelRootPath, true);
        }
    }
    public void EntranceScene()
    {
        PeripheralConnectComplete();
    }

    private void Start()
    {
        PlayerManager.Instance.settingManager.closeEvent += () =>
        {
            DeleteDecompressionFile();
        };
    }
    private void InteruptDownload()
    {
        if (downloadFileDisposable != null)
        {
            downloadFileDisposable.Dispose();
        }
        if (www != null)
        {
            www.Dispose();
        }
    }
    IEnumerator IDownloadFile()
    {
        while (File.Exists(hrPackageInformation.FullName))
        {
            yield return null;
        }
        Debug.Log("开始下载 " + hrPackageInformation.Name);
        www = new WWW(hrPackageInformation.URL);
        while (!www.isDone)
        {
            yield return null;
        }
        // On error the coroutine ends without calling LoadFile, so the package is not loaded by
        // this call.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("下载失败 " + www.error);
            www.Dispose();
            yield break;
        }
        File.WriteAllBytes(hrPackageInformation.FullName, www.bytes);
        Debug.Log("下载到\n " + hrPackageInformation.FullName);
        www.Dispose();
        LoadFile();
    }
    // A Net package's comment can be read only once it is downloaded, so the check runs here.
    private void CheckPeripheral()
    {
        switch (hrPackageInformation.extension)
        {
            case ModelSourceExtension.HRPACKAGE:
                // GAME forces Multiple screen mode and always waits for its declared peripheral
                // type. MODEL waits on all peripheral types only in Multiple mode with peripherals
                // enabled, and otherwise completes at once. Any other type only logs, so
                // connectComplete stays false and LoadScene is not reached.
                switch (packageComment.packageType)
                {
                    case "GAME":
                        PlayerManager.Instance.playerInfo.screenMode = ScreenMode.Multiple;
                        PlayerManager.Instance.peripheralConnectManager.CheckPeripheralConnecting(packageComment.peripheralType, true, deviceName =>
                        {
                            PeripheralConnectComplete();
                        });
                        break;
                    case "MODEL":
                        if (PlayerManager.Instance.playerInfo.screenMode == ScreenMode.Multiple && PlayerManager.Instance.configManager.GetPeripheralUseable())
                        {
                            PlayerManager.Instance.peripheralConnectManager.CheckPeripheralConnecting(PlayerControllerPeripheral.AllPeripheralType(), false, deviceName =>
                            {
                                PeripheralConnectComplete();
                            });
                        }
                        else PeripheralConnectComplete();
                        break;
                    default:
                        Debug.LogErrorFormat("包类型{0}错误", packageComment.packageType);
                        break;
                }
                break;
            case ModelSourceExtension.FBX:
            case ModelSourceExtension.OBJ:
                // Same rule as MODEL, but without the screen-mode condition.
                if (PlayerManager.Instance.configManager.GetPeripheralUseable())
                {
                    PlayerManager.Instance.peripheralConnectManager.CheckPeripheralConnecting(PlayerControllerPeripheral.AllPeripheralType(), false, deviceName =>
                   {
                       PeripheralConnectComplete();
                   });
                }
                else PeripheralConnectComplete();
                break;
        }
    }
    private void LoadFile()
    {
        // The peripheral check starts before the format branch. For FBX and OBJ, LoadScene then
        // runs at once without waiting on connectComplete.
        CheckPeripheral();
        switch (hrPackageInformation.extension)
        {
            case ModelSourceExtension.HRPACKAGE:
                CheckVersion();
                break;
            case ModelSourceExtension.FBX:
            case ModelSourceExtension.OBJ:
                LoadScene();
                break;
        }
    }
    private void CheckVersion()
    {
        // Only VersionError.NONE starts extraction. The four mismatch values are reported through
        // VersionUtils.Invoke, and the load stops there.
        VersionUtils.VersionCheck(packageComment.playerVersion, (versionError) =>
        {
            switch (versionError)
            {
                case VersionError.NONE:
                    // Started by name, so renaming IDecompressionFile breaks this call at run time
                    // rather than at compile time.
                    StartCoroutine("IDecompressionFile");
                    break;
                case VersionError.Player_Version_Lower:
                case VersionError.Player_Version_Higher:
                case VersionError.Source_Version_Lower:
                case VersionError.Source_Version_Higher:
                    VersionUtils.Invoke("Version Error", versionError.ToString());
                    break;
            }
        });
    }
    private void LoadScene()
    {
        // Repeated calls do nothing until the next LoadModel resets loadScene.
        if (loadScene) return;
        loadScene = true;
        Debug.Log("加载场景");
        switch (hrPackageInformation.extension)
        {
            case ModelSourceExtension.HRPACKAGE:
                PlayerManager.Instance.resourceManager.Initialize(packageComment.packageName, modelRootPath, packageComment.packageType, () =>
                {
                    Debug.Log("!!!Initialize OK!!!");
                    switch(packageComment.packageType)
                    {
                        case "GAME":
                            // mainAssetName is filled by ReadAssetbundlePackageInfo; HRPACKAGE
                            // reaches this point only after DecompressionComplete has run.
                            PlayerManager.Instance.switchSceneManager.RegisterScene(assetBundlePackageInfo.mainAssetName);
                            PlayerManager.Instance.calibrationSceneManager.CheckCalibration(assetBundlePackageInfo.mainAssetName,null, () =>
                            {
                                    Instantiate(Resources.Load("Import GameManager") as GameObject);
                            });
                            break;
                        case "MODEL":
                            PlayerManager.Instance.calibrationSceneManager.CheckCalibration("VR Model HRPackage Model", null, null);
                            break;
                        default:
                            Debug.LogErrorFormat("包类型{0}错误", packageComment.packageType);
                            break;
                    }
                });
                break;
            case ModelSourceExtension.FBX:
            case ModelSourceExtension.OBJ:
                PlayerManager.Instance.connectPeripherEntranceRecording.SetRecording(PlayerManager.Instance.playerInfo.screenMode, "VR Model Base");
                PlayerManager.Instance.connectPeripherEntranceRecording.EntranceScene();
                break;
            default:
                Debug.LogError("模型类型错误");
                break;
        }
    }

    IEnumerator IDecompressionFile()
    {
        Debug.Log("解压到\n" + modelRootPath);
        // Clears the previous extraction first: it joins any earlier thread and deletes
        // modelRootPath, so the package unpacks into an empty folder.
        DeleteDecompressionFile();
        bool complete = false;
        decompressionThread = HRPackageUtils.Decompression(hrPackageInformation.FullName, modelRootPath, (result) => { complete = result; });
        // Polled once per frame. It stops waiting on success or when the thread has ended; a
        // thread that ends without reporting true stops the coroutine at the next line.
        yield return new WaitUntil(() =>
        {
            return complete || !decompressionThread.IsAlive;
        });
        if (!complete) yield break;
        Debug.Log("解压完成");
        ReadAssetbundlePackageInfo();
        DecompressionComplete();
    }
    void ReadAssetbundlePackageInfo()
    {
        // Expects SourceAssetbundleInfo.json at the root of the extracted folder; if the file is
        // missing, File.ReadAllText throws.
        string json = File.ReadAllText(modelRootPath + "SourceAssetbundleInfo.json", Encoding.UTF8);
        assetBundlePackageInfo = JsonUtility.FromJson<HRAssetbundlePackageInfo>(json);
    }
    private void DecompressionComplete()
    {
        // Both completion methods act only once. Each sets its own flag, and LoadScene runs only
        // if the other flag is already set. For example, extraction finishing before peripherals
        // connect just records that, and PeripheralConnectComplete later calls LoadScene.
        if (decompressComplete) return;
        decompressComplete = true;
        if (connectComplete)
        {
            LoadScene();
        }
    }

    private void PeripheralConnectComplete()
    {
        if (connectComplete) return;
        Debug.Log("PeripheralConnectComplete");
        connectComplete = true;
        // AR media is played only when an ARModeSceneManager exists in the scene.
        if (FindObjectOfType<ARModeSceneManager>())
        { ARModeSceneManager.Instance.PlayMedia(); }
        // The loading indicator appears once peripherals are done, while LoadScene may still be
        // waiting on extraction.
        PlayerManager.Instance.loadingUIManager.Loading(true);
        if (decompressComplete)
        {
            LoadScene();
        }
    }


}
