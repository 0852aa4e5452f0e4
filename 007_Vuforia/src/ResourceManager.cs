/*
 * Initialize reads the package info JSON under rootPath for three bundle names and opens each
 * bundle from its file at once. A blank name leaves that bundle null. Lookups take the first scene
 * or asset path that Matches the given name. When nothing matches they log an error and give null,
 * or skip the callback for scenes. Every callback runs before its call returns. Close unloads all
 * three bundles together with the objects loaded from them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HRKit.Tools.Build;
using UnityEngine;

/// <summary>
/// 资源管理: opens the bundles of the unpacked package being played and answers its scenes,
/// prefabs and resources by name or partial path. Callbacks run before the call returns.
/// </summary>
public class ResourceManager : MonoBehaviour
{
    /// <summary>
    /// Set by Initialize and left in place by Close.
    /// </summary>
    public string packageName { get; private set; }
    public string packageType { get; private set; }

    private AssetBundle sceneBundle;
    private AssetBundle prefabBundle;
    private AssetBundle resourceBundle;

    public void Initialize(string packageName, string rootPath, string packageType, Action complete)
    {
        // Closing first means a second Initialize releases the bundles of the previous package.
        Close();
        this.packageName = packageName;
        this.packageType = packageType;
        // If the info file is missing, ReadAllText throws before any bundle is opened, and the old
        // bundles are already closed.
        var info = JsonUtility.FromJson<HRAssetbundlePackageInfo>(File.ReadAllText(Path.Combine(rootPath, HRAssetbundleConst.SOURCE_ASSETBUNDLE_INFO)));
        sceneBundle = OpenBundle(rootPath, info.sceneAssetbundleName);
        prefabBundle = OpenBundle(rootPath, info.prefabAssetbundleName);
        resourceBundle = OpenBundle(rootPath, info.resourceAssetbundleName);
        if (complete != null)
            complete();
    }

    public void CheckScene(string sceneName, Action<string> found)
    {
        // found gets the bare scene name: "assets/scenes/main.unity" gives "main".
        var path = sceneBundle == null ? null : sceneBundle.GetAllScenePaths().FirstOrDefault(p => Matches(p, sceneName));
        if (path == null)
        {
            // When no scene matches, found is never called.
            Debug.LogErrorFormat("场景{0}不存在", sceneName);
            return;
        }
        found(Path.GetFileNameWithoutExtension(path));
    }

    public void LoadPrefab(string assetName, Action<UnityEngine.Object> done)
    {
        done(Load(prefabBundle, assetName));
    }

    public void LoadPrefab(string[] assetNames, Action<UnityEngine.Object[]> done)
    {
        // The result keeps the order and length of the names; a name that is not found leaves null
        // in its slot and logs an error.
        done(assetNames.Select(name => Load(prefabBundle, name)).ToArray());
    }

    public void LoadResource(string assetName, Action<UnityEngine.Object> done)
    {
        done(Load(resourceBundle, assetName));
    }

    public void LoadResource(string[] assetNames, Action<UnityEngine.Object[]> done)
    {
        done(assetNames.Select(name => Load(resourceBundle, name)).ToArray());
    }

    public void Close()
    {
        foreach (var bundle in new[] { sceneBundle, prefabBundle, resourceBundle })
        {
            if (bundle != null)
                bundle.Unload(true);
        }
        sceneBundle = prefabBundle = resourceBundle = null;
    }

    private static AssetBundle OpenBundle(string rootPath, string bundleName)
    {
        // A blank name means the package has no such bundle; lookups in it then log "not found".
        if (string.IsNullOrEmpty(bundleName))
            return null;
        var bundle = AssetBundle.LoadFromFile(Path.Combine(rootPath, bundleName));
        if (bundle == null)
            Debug.LogErrorFormat("资源包{0}打开失败", bundleName);
        return bundle;
    }

    private static UnityEngine.Object Load(AssetBundle bundle, string assetName)
    {
        var path = bundle == null ? null : bundle.GetAllAssetNames().FirstOrDefault(p => Matches(p, assetName));
        if (path == null)
        {
            Debug.LogErrorFormat("资源{0}不存在", assetName);
            return null;
        }
        // The matched full path is loaded, not the short name the caller gave.
        return bundle.LoadAsset(path);
    }

    // A name matches an asset path whole or as its last parts, without the extension.
    private static bool Matches(string path, string name)
    {
        // A dot counts as an extension only after the last slash, so "assets/v1.2/model" keeps its
        // whole name.
        var dot = path.LastIndexOf('.');
        var bare = (dot > path.LastIndexOf('/') ? path.Substring(0, dot) : path).ToLowerInvariant();
        name = name.ToLowerInvariant();
        // The match ignores case: "assets/prefabs/car.prefab" matches "Car" and "prefabs/car", but
        // not "ar".
        return bare == name || bare.EndsWith("/" + name);
    }
}
