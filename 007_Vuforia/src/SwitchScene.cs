/*
 * Drives one named scene through loading, entry and unloading, using UniRx micro-coroutines that
 * run once per frame. BeginLoad starts an async load with activation held back, and LoadComplete
 * fires once progress reaches 0.9; if autoEnterScene was passed, it goes straight on to
 * EntranceScene. EntranceScene waits on the same operation, asks Unity to activate the scene, and
 * starts a watcher that fires the entrance callback once the active scene name really changes.
 * BeginUnload is accepted only after a finished load, and it clears loadComplete when done.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

public class SwitchScene
{
    public string sceneName { get; private set; }

    public bool loadComplete { get; private set; }
    public bool unloadComplete { get; private set; }

    /// <summary>
    /// True only while IEntranceScene is between its ten-frame delay and its activation request;
    /// SwitchSceneManager reads it to refuse overlapping entries.
    /// </summary>
    public bool isEntrancing { get; private set; }

    /// <summary>
    /// The name of the active scene at the moment activation was requested; ICheckSceneChange
    /// compares against it to notice the switch.
    /// </summary>
    public string activeSceneName { get; private set; }

    private event Action loadCompleteAction;
    private event Action unloadCompleteAction;
    private event Action entranceSceneAction;
    /// <summary>
    /// Carries the pending load from ILoad into IEntranceScene; IUnload overwrites it, and
    /// IEntranceScene sets it to null after activation.
    /// </summary>
    private AsyncOperation async;
    private IDisposable loadDisposable;
    private IDisposable unloadDisposable;
    private IDisposable entranceDisposable;
    private IDisposable sceneChangeDisposable;

    private bool autoEnterScene;

    public SwitchScene(string sceneName)
    {
        this.sceneName = sceneName;
    }

    public void BeginLoad(Action loadCompleteAction, Action entranceSceneAction, bool autoEnterScene)
    {
        if (!GetLoadCondition())
            return;

        this.loadCompleteAction = loadCompleteAction;
        this.entranceSceneAction = entranceSceneAction;
        loadComplete = false;
        this.autoEnterScene = autoEnterScene;
        // Subscribing starts the coroutine; the handle is disposed in LoadComplete or Disposable.
        loadDisposable = Observable.FromMicroCoroutine(ILoad).Subscribe();
    }

    public void BeginUnload(Action unloadCompleteAction)
    {
        if (!GetUnloadCondition())
            return;

        this.unloadCompleteAction = unloadCompleteAction;
        unloadComplete = false;
        unloadDisposable = Observable.FromMicroCoroutine(IUnload).Subscribe();
    }

    /// <summary>
    /// Cancels only the load and unload coroutines; the entrance and scene-change coroutines keep
    /// running.
    /// </summary>
    public void Disposable()
    {
        if (loadDisposable != null)
            loadDisposable.Dispose();
        if (unloadDisposable != null)
            unloadDisposable.Dispose();
    }

    public void EntranceScene()
    {
        if (async == null || async != null && async.progress < 0.9f)
            Debug.LogErrorFormat("未加载完成{0}.....", sceneName);

        if (entranceDisposable != null)
            entranceDisposable.Dispose();
        // A repeated call disposes the earlier entrance coroutine, so only one drives the
        // operation at a time.
        entranceDisposable = Observable.FromMicroCoroutine(IEntranceScene).Subscribe();
    }

    IEnumerator ILoad()
    {
        async = SceneManager.LoadSceneAsync(sceneName);
        // While activation is held back, Unity keeps progress at 0.9 until allowSceneActivation is
        // set, so 0.9 rather than 1 marks the scene as loaded.
        async.allowSceneActivation = false;
        while (async.progress < 0.9f)
        {
            yield return null;
        }
        LoadComplete();
    }

    IEnumerator IUnload()
    {
        async = SceneManager.UnloadSceneAsync(sceneName);
        // UnloadComplete runs once the operation is done.
        while (!async.isDone)
        {
            yield return null;
        }
        UnloadComplete();
    }

    IEnumerator IEntranceScene()
    {
        // Ten frames pass before isEntrancing is set and the wait on the load begins.
        int count = 10;
        while (count-- > 0)
            yield return null;

        if (async == null)
            yield break;
        isEntrancing = true;
        while (async.progress < 0.9f)
        {
            yield return null;
        }
        // Recorded before activation so the watcher starts from the old name and waits for a
        // different one.
        activeSceneName = SceneManager.GetActiveScene().name;
        if (sceneChangeDisposable != null)
            sceneChangeDisposable.Dispose();
        sceneChangeDisposable = Observable.FromMicroCoroutine(ICheckSceneChange).Subscribe();
        // The actual switch happens on a later frame, which ICheckSceneChange detects.
        async.allowSceneActivation = true;
        Debug.LogFormat("Entrance Scene: {0}\nCurrent: {1}", sceneName, SceneManager.GetActiveScene().name);
        async = null;
        isEntrancing = false;
    }

    IEnumerator ICheckSceneChange()
    {
        string tempActiveSceneName = SceneManager.GetActiveScene().name;
        // Checks once per frame; for example, with old scene A active the loop spins until the
        // active name becomes B, then the callback fires exactly once.
        while (tempActiveSceneName.Equals(activeSceneName))
        {
            tempActiveSceneName = SceneManager.GetActiveScene().name;
            yield return null;
        }
        Debug.Log(activeSceneName + "==>" + tempActiveSceneName);
        activeSceneName = tempActiveSceneName;
        if (entranceSceneAction != null)
            entranceSceneAction();
    }

    void LoadComplete()
    {
        loadComplete = true;
        Debug.LogFormat("Load Complete : {0}\nCurrent: {1}", sceneName, SceneManager.GetActiveScene().name);

        if (loadCompleteAction != null)
            loadCompleteAction();
        // Disposed after the callback; the entry below starts its own coroutine.
        loadDisposable.Dispose();

        if (autoEnterScene)
            EntranceScene();
    }

    void UnloadComplete()
    {
        // Clearing loadComplete makes GetUnloadCondition refuse another unload until the next load
        // completes.
        loadComplete = false;
        unloadComplete = true;
        if (unloadCompleteAction != null)
            unloadCompleteAction();
        unloadDisposable.Dispose();
    }

    bool GetLoadCondition()
    {
        bool ret = false;

        ret = !string.IsNullOrEmpty(sceneName);

        return ret;
    }

    bool GetUnloadCondition()
    {
        bool ret = false;

        ret = !string.IsNullOrEmpty(sceneName);

        ret &= loadComplete;

        return ret;
    }
}
