/*
 * Tests ResourceManager inside the test process against bundles written as JSON. Open writes the
 * bundle info and three bundle files into a temp folder, adds the manager to a new GameObject and
 * initializes it. Each callback is checked right after its call, so loads must answer before
 * returning.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ResourceManagerTests {
    const string Bundles = "{\"scenes\": {\"Assets/Game/FruitGame.unity\": [{\"name\": \"Ground\"}]}}";
    const string Prefabs = "{\"assets\": {\"assets/airplanegame/prefabs/shot.prefab\": {\"name\": \"Shot\", \"children\": [{\"name\": \"Bullet\"}]}," +
        " \"assets/airplanegame/prefabs/plane/airplane1.prefab\": {\"name\": \"AirPlane1\"}}}";
    const string Resources = "{\"assets\": {\"assets/airplanegame/audio/airplanegame.mp3\": {\"kind\": \"AudioClip\", \"name\": \"AirPlaneGame\"}}}";

    static ResourceManager Open(string root) {
        File.WriteAllText(Path.Combine(root, "SourceAssetbundleInfo.json"),
            "{\"mainAssetName\": \"FruitGame\", \"sceneAssetbundleName\": \"scenes\", \"prefabAssetbundleName\": \"prefabs\", \"resourceAssetbundleName\": \"resources\"}");
        File.WriteAllText(Path.Combine(root, "scenes"), Bundles);
        File.WriteAllText(Path.Combine(root, "prefabs"), Prefabs);
        File.WriteAllText(Path.Combine(root, "resources"), Resources);
        var manager = new GameObject("Managers").AddComponent<ResourceManager>();
        var opened = false;
        // The root is passed with a trailing slash. The assert that follows requires the opened
        // callback to run before Initialize returns.
        manager.Initialize("AirPlaneGame", root + "/", "GAME", () => opened = true);
        Assert.True(opened);
        return manager;
    }

    [Fact]
    public void AssetsAnswerByNameOrPartialPathBeforeTheCallReturns() {
        Engine.Reset();
        var manager = Open(PlayerProcess.NewDataFolder());
        Object shot = null, clip = null;
        Object[] planes = null;
        // The mixed-case partial path matches the lower-case stored path, and "shot" finds the
        // prefab named Shot.
        manager.LoadPrefab("AirPlaneGame/Prefabs/Shot", o => shot = o);
        // The array answer keeps the order of the requested names.
        manager.LoadPrefab(new[] { "AirPlane1", "shot" }, o => planes = o);
        manager.LoadResource("AirPlaneGame", o => clip = o);
        Assert.Equal("Shot", shot.name);
        Assert.Equal(new[] { "AirPlane1", "Shot" }, new[] { planes[0].name, planes[1].name });
        Assert.IsType<AudioClip>(clip);
        // Instantiate copies the children described in the prefab JSON, so Bullet is found under
        // the copy.
        var copy = (GameObject)Object.Instantiate(shot);
        Assert.NotNull(copy.transform.Find("Bullet"));
    }

    [Fact]
    public void ScenesAnswerByShortNameAndUnknownNamesAreRefused() {
        Engine.Reset();
        var manager = Open(PlayerProcess.NewDataFolder());
        var errors = new List<string>();
        // Errors logged through Unity's static log event are collected here. The handler is
        // removed in finally so it does not outlive this test.
        Application.LogCallback log = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
        Application.logMessageReceived += log;
        try {
            string found = null;
            manager.CheckScene("FruitGame", name => found = name);
            Assert.Equal("FruitGame", found);
            UnityEngine.SceneManagement.SceneManager.LoadScene(found);
            // One frame is run before looking for Ground from the loaded scene.
            Engine.Frame();
            Assert.NotNull(GameObject.Find("Ground"));
            // missing starts out non-null, so the later Null assert shows the callback for the
            // unknown prefab was given null.
            Object missing = new GameObject("placeholder");
            manager.CheckScene("Nowhere", name => found = name);
            manager.LoadPrefab("AirPlane9", o => missing = o);
            // found still holds FruitGame, so the unknown scene did not overwrite it.
            Assert.Equal("FruitGame", found);
            Assert.Null(missing);
            Assert.Equal(2, errors.Count);
            manager.Close();
            // After Close, a request for a known prefab still leaves missing null.
            manager.LoadPrefab("Shot", o => missing = o);
            Assert.Null(missing);
        } finally {
            Application.logMessageReceived -= log;
        }
    }
}
