/*
 * Opens a packaged model in the VR scene. OpenModel makes a per-open folder named from the package
 * name and the current time. It then loads a local package directly, or downloads a network
 * package first. LoadModel runs the OBJ loader as a subscribed observable; when loading finishes,
 * the object is parented under the model container and the player manager is notified. CloseModel
 * stops any running load and deletes the folder.
 */
using HRKit;
using HRKit.Player.Internal;
using System;
using System.Collections;
using System.IO;
using UniRx;
using UnityEngine;

public class VRBaseModelSceneManager : VRModelSceneManager
{
    private string modelRootPath;
    private HRPackageInformation hrPackageInformation;

    public override void OpenModel()
    {
        hrPackageInformation = PlayerManager.Instance.modelFileManager.hrPackageInformation;

        // Example: a package named Car gives downloadModelRootPath + "Car_" + timestamp + "/", so
        // each open gets its own folder.
        modelRootPath = PathData .downloadModelRootPath + hrPackageInformation.Name + "_" + GetSystemTime() + "/";

        if (!Directory.Exists(modelRootPath))
        {
            Directory.CreateDirectory(modelRootPath);
        }

        switch (hrPackageInformation.loadMediaType)
        {
            case LoadMediaType.Local:

                LoadModel();

                break;
            case LoadMediaType.Net:

                DownloadFile();

                break;
        }
    }

    public override bool RotateEnable()
    {
        return true;
    }

    protected override bool ARUseable()
    {
        return false;
    }

    protected override void CloseModel()
    {
        if (loadDisposable != null)
            loadDisposable.Dispose();

        if (Directory.Exists(modelRootPath))
        {
            Directory.Delete(modelRootPath, true);
        }
    }

    private void DownloadFile()
    {
        // The coroutine is started by name, so this string must match the method below.
        StartCoroutine("IDownloadFile");
    }

    private IEnumerator IDownloadFile()
    {
        Debug.Log("开始下载 " + hrPackageInformation.Name);

        WWW www = new WWW(hrPackageInformation.URL);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("下载失败 " + www.error);
            www.Dispose();
            yield break;
        }

        // The downloaded bytes go to the package's FullName, the same path LoadModel reads.
        File.WriteAllBytes(hrPackageInformation.FullName, www.bytes);

        Debug.Log("下载到 " + hrPackageInformation.FullName);

        www.Dispose();

        LoadModel();
    }

    private IEnumerator IDecompressionFile()
    {
        Debug.Log("解压");

        bool complete = false;

        var thread = HRPackageUtils.Decompression(hrPackageInformation.FullName, modelRootPath, (result) => {
            complete = result;
        });

        // Waits until the callback reports success or the worker thread ends; if the thread ends
        // without success, the coroutine stops without loading.
        yield return new WaitUntil(() => {
            return complete || !thread.IsAlive;
        });
        if (!complete) yield break;

        Debug.Log("解压完成");

        LoadModel();
    }

    private IDisposable loadDisposable;

    private void LoadModel()
    {
        Debug.Log(hrPackageInformation.extension);

        switch (hrPackageInformation.extension)
        {
            case ModelSourceExtension.FBX:

                break;
            case ModelSourceExtension.OBJ:

                // The subscription is kept so that CloseModel can dispose it and stop a load that
                // is still running.
                loadDisposable = Observable.FromCoroutine(() =>
                {
                    return OBJLoader.LoadOBJFile(hrPackageInformation.FullName, LoadModelComplete);
                }).Subscribe();

                break;
            default:

                Debug.LogError("类型错误");

                break;
        }
    }

    private void LoadModelComplete(GameObject obj)
    {
        // Passing false keeps the loaded model's local position, rotation and scale relative to
        // the container.
        obj.transform.SetParent(modelContainer.transform, false);
        PlayerManager.Instance.MainAssetLoadComplete();
    }

    private string GetSystemTime()
    {
        // Replaces slashes, colons and spaces with hyphens so the culture-formatted time can form
        // part of a folder name.
        return System.DateTime.Now.ToString().Replace('/', '-').Replace(':', '-').Replace(' ', '-');
    }
}
