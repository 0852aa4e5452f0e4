/*
 * Keeps a registry of SwitchScene objects keyed by name and passes load, unload and entry requests
 * to them through GetSwitchScene. GetSwitchScene rejects names that are unregistered or already
 * the active scene, logging an error and returning null. Entry is refused while any registered
 * scene is still entering.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchSceneManager : MonoBehaviour
{
    private string currentSceneName;
    /// <summary>
    /// RegisterScene uses Add, so registering the same name twice throws ArgumentException; Remove
    /// of an unknown name just returns false.
    /// </summary>
    Dictionary<string, SwitchScene> sceneComposite = new Dictionary<string, SwitchScene>();

    public void RegisterScene(string sceneName)
    {
        sceneComposite.Add(sceneName, new SwitchScene(sceneName));
    }

    public void UnregisterScene(string sceneName)
    {
        sceneComposite.Remove(sceneName);
    }

    /// <summary>
    /// By default there are no callbacks and autoEnterScene is true, so a bare call both loads and
    /// enters the scene.
    /// </summary>
    public void BeginLoad(string sceneName, System.Action loadCompleteAction = null, System.Action entranceSceneAction = null, bool autoEnterScene = true)
    {
        Debug.LogFormat("Begin load {0}", sceneName);
        GetSwitchScene(sceneName)?.BeginLoad(loadCompleteAction, entranceSceneAction, autoEnterScene);
    }

    public void BeginUnload(string sceneName, System.Action unloadComplete = null)
    {
        GetSwitchScene(sceneName)?.BeginUnload(unloadComplete);
    }

    public void Entrance(string sceneName)
    {
        bool isEntrancing = false;
        // Any single scene that is still entering blocks entry for every other scene.
        foreach (var current in sceneComposite.Values)
        {
            if (current.isEntrancing)
            {
                isEntrancing = true;
                Debug.LogError("当前正在加载 " + current.sceneName);
                break;
            }
        }
        if (isEntrancing)
            return;
        GetSwitchScene(sceneName)?.EntranceScene();
    }

    public SwitchScene GetSwitchScene(string sceneName)
    {
        SwitchScene switchScene = null;
        sceneComposite.TryGetValue(sceneName, out switchScene);
        if (switchScene == null)
        {
            Debug.LogErrorFormat("场景{0}未注册", sceneName);
            return null;
        }

        // Compared against Unity's active scene, so a registered scene that is already active is
        // refused as well.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == sceneName)
        {
            Debug.LogErrorFormat("场景{0}已经加载完成", sceneName);
            return null;
        }

        return switchScene;
    }

    public bool ContaineScene(string sceneName)
    {
        return sceneComposite.ContainsKey(sceneName);
    }

}
