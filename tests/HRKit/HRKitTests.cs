/*
 * Tests the player's bridge classes in-process rather than through a player run. PlayerUtils calls
 * must reach the handlers subscribed to PlayerInvoke's events. String messages sent through
 * PlayerInvoke.Invoke must update the static state of PlayerControl and PlayerData. Start and
 * escape messages must reach the game's callbacks, and HRAssetbundleUtils must round-trip an
 * encoded package comment. Because the events and state are static, the assembly attribute turns
 * off parallel test runs, and most tests remove their handlers or reset the state in finally
 * blocks.
 */
using System;
using System.Collections.Generic;
using HRKit.Player;
using HRKit.Player.Internal;
using HRKit.Tools.Build;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HRKitTests {
    /// <summary>
    /// Collects the text of only the Error-type log messages raised while run executes.
    /// </summary>
    static List<string> CaptureErrors(Action run) {
        var errors = new List<string>();
        Application.LogCallback log = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
        Application.logMessageReceived += log;
        // The handler is removed even when run throws, so later tests' errors are not collected.
        try { run(); } finally { Application.logMessageReceived -= log; }
        return errors;
    }

    [Fact]
    public void GameCallsReachThePlayerEventsWithTheirArguments() {
        var seen = new List<string>();
        var target = new GameObject("ui");
        Action<GameObject, bool> hrui = (g, adapt) => seen.Add("hrui " + g.name + " " + adapt);
        // The handler calls back at once with target, so loaded is set before the assert below.
        Action<string, Action<UnityEngine.Object>> prefab = (n, done) => { seen.Add("prefab " + n); done(target); };
        Action<string[], Action<UnityEngine.Object[]>> prefabs = (n, done) => seen.Add("prefabs " + string.Join(",", n));
        Action<string, Action<UnityEngine.Object>> resource = (n, done) => seen.Add("resource " + n);
        Action<string[], Action<UnityEngine.Object[]>> resources = (n, done) => seen.Add("resources " + n.Length);
        Action<string, Action, Action, bool> scene = (n, loaded, entered, auto) => seen.Add("scene " + n + " " + auto);
        Action<string> entrance = n => seen.Add("entrance " + n);
        Action<EyesAimData> aim = d => seen.Add("aim " + d.size);
        Action<GameObject, DontDestroyType, bool> keep = (g, t, k) => seen.Add("keep " + t + " " + k);
        Action<bool> panel = v => seen.Add("panel " + v);
        Func<string, GameObject, GameObject, GameObject, bool> add = (n, a, b, c) => n == "new";
        Func<string, bool> contain = n => n == "known";
        Action<string> active = n => seen.Add("active " + n);
        // Before any handler is subscribed, AddCursor returns false and ContainCursor true; the
        // same calls give the handlers' answers after subscribing.
        Assert.False(PlayerUtils.AddCursor("new", null, null, null));
        Assert.True(PlayerUtils.ContainCursor("x"));
        PlayerInvoke.setAsHRUIEvent += hrui; PlayerInvoke.loadPrefabEvent += prefab; PlayerInvoke.loadPrefabsEvent += prefabs;
        PlayerInvoke.loadResourceEvent += resource; PlayerInvoke.loadResourcesEvent += resources; PlayerInvoke.loadSceneEvent += scene;
        PlayerInvoke.entranceSceneEvent += entrance; PlayerInvoke.eyesAimEvent += aim; PlayerInvoke.markDontDestroyEvent += keep;
        PlayerInvoke.settingPanelVisibleEvent += panel; PlayerInvoke.addCursorEvent += add; PlayerInvoke.cursorContainEvent += contain;
        PlayerInvoke.activeCursorEvent += active;
        // The calls go out in the same order as the expected list; AddCursor and ContainCursor are
        // checked by their return values, since their handlers record nothing.
        try {
            UnityEngine.Object loaded = null;
            PlayerUtils.SetAsHRUI(target, true);
            PlayerUtils.LoadPrefab("AirPlaneGame/Prefabs/Shot", o => loaded = o);
            PlayerUtils.LoadPrefab(new[] { "a", "b" }, o => { });
            PlayerUtils.LoadResource("AirPlaneGame", o => { });
            PlayerUtils.LoadResource(new[] { "a" }, o => { });
            // No flag is passed here, yet the handler receives True.
            PlayerUtils.LoadScene("FruitGame");
            PlayerUtils.EntranceScene("FruitGame");
            PlayerUtils.SetEyesAim(new EyesAimData(null, Color.red, new Vector2(2, 3)));
            // No keep flag is passed here, yet the handler receives True.
            PlayerUtils.MarkAsDontDestroy(target, DontDestroyType.Scene);
            PlayerUtils.SettingPanelVisible(false);
            PlayerUtils.ActiveCursor("c");
            Assert.Same(target, loaded);
            Assert.True(PlayerUtils.AddCursor("new", null, null, null));
            Assert.False(PlayerUtils.ContainCursor("other"));
            Assert.Equal(new[] { "hrui ui True", "prefab AirPlaneGame/Prefabs/Shot", "prefabs a,b", "resource AirPlaneGame",
                "resources 1", "scene FruitGame True", "entrance FruitGame", "aim " + new Vector2(2, 3), "keep Scene True",
                "panel False", "active c" }, seen);
        } finally {
            // Removes each handler, because the static events would otherwise call them in later
            // tests.
            PlayerInvoke.setAsHRUIEvent -= hrui; PlayerInvoke.loadPrefabEvent -= prefab; PlayerInvoke.loadPrefabsEvent -= prefabs;
            PlayerInvoke.loadResourceEvent -= resource; PlayerInvoke.loadResourcesEvent -= resources; PlayerInvoke.loadSceneEvent -= scene;
            PlayerInvoke.entranceSceneEvent -= entrance; PlayerInvoke.eyesAimEvent -= aim; PlayerInvoke.markDontDestroyEvent -= keep;
            PlayerInvoke.settingPanelVisibleEvent -= panel; PlayerInvoke.addCursorEvent -= add; PlayerInvoke.cursorContainEvent -= contain;
            PlayerInvoke.activeCursorEvent -= active;
        }
    }

    [Fact]
    public void GameCallsRefuseAMissingTarget() {
        // A null target or aim data throws ArgumentException for each of these three calls.
        Assert.Throws<ArgumentException>(() => PlayerUtils.SetAsHRUI(null, true));
        Assert.Throws<ArgumentException>(() => PlayerUtils.MarkAsDontDestroy(null));
        Assert.Throws<ArgumentException>(() => PlayerUtils.SetEyesAim(null));
    }

    [Fact]
    public void PadStatesReachPlayerControl() {
        var seen = new List<string>();
        Action press = () => seen.Add("action1");
        // Perpheral_Init comes before the subscriptions below.
        PlayerInvoke.Invoke("Perpheral_Init");
        PlayerControl.action1 += press;
        PlayerControl.action1StateEvent += s => seen.Add("state1 " + s);
        PlayerControl.action2StateEvent += s => seen.Add("state2 " + s);
        PlayerControl.padAxisValue += v => seen.Add("axis " + v);
        try {
            // Value 1 raises both the action1 press and state1 1; value 0 raises only state1 0.
            PlayerInvoke.Invoke("HR_Pad_Control_Action1", 1);
            PlayerInvoke.Invoke("HR_Pad_Control_Action1", 0);
            // Per the expected list, -1 on action2 and the repeated axis value raise nothing.
            PlayerInvoke.Invoke("HR_Pad_Control_Action2", -1);
            PlayerInvoke.Invoke("HR_Pad_Control_Axis_Value", new Vector2(1, 0));
            PlayerInvoke.Invoke("HR_Pad_Control_Axis_Value", new Vector2(1, 0));
            PlayerInvoke.Invoke("HR_Pad_Control_Interactable", true);
            Assert.Equal(new[] { "action1", "state1 1", "state1 0", "axis " + new Vector2(1, 0) }, seen);
            Assert.True(PlayerControl.padInteractable);
            // After Perpheral_Reset_Default, the state subscribers get nothing, action2State reads
            // -1 and padInteractable is false.
            PlayerInvoke.Invoke("Perpheral_Reset_Default");
            seen.Clear();
            PlayerInvoke.Invoke("HR_Pad_Control_Action1", 0);
            PlayerInvoke.Invoke("HR_Pad_Control_Axis_Value", new Vector2(0, 1));
            Assert.Empty(seen);
            Assert.Equal(-1, PlayerControl.action2State);
            Assert.False(PlayerControl.padInteractable);
        } finally {
            PlayerControl.action1 -= press;
            // Resetting again here also covers the state lambdas, which have no variable to
            // unsubscribe.
            PlayerInvoke.Invoke("Perpheral_Reset_Default");
        }
    }

    [Fact]
    public void PlayerDataFollowsThePlayer() {
        var center = new GameObject("center");
        // The first object becomes centerObject; the controller type starts as HANDLE.
        PlayerInvoke.Invoke("Player Data Init", center, new GameObject("ui"), new GameObject("keep"));
        var changes = 0;
        Action<MediaPlayerData> changed = d => changes++;
        PlayerData.mediaPlayerDataChange += changed;
        try {
            Assert.Same(center, PlayerData.mediaPlayerData.centerObject);
            Assert.Equal(PlayerControllerType.HANDLE, PlayerData.mediaPlayerData.controllerType);
            PlayerInvoke.Invoke("HR_Screen_Mode", 1);
            // Sending Peripheral stores BluetoothHandle.
            PlayerInvoke.Invoke("HR_Controller_Type", PlayerControllerType.Peripheral);
            PlayerInvoke.Invoke("HR_Package_Path", "/tmp/pkg/");
            PlayerInvoke.Invoke("HR_Camera_Direction", Vector3.forward);
            PlayerInvoke.Invoke("HR_Cursor_Click", true);
            Assert.Equal(1, PlayerData.mediaPlayerData.screenMode);
            Assert.Equal(PlayerControllerType.BluetoothHandle, PlayerData.mediaPlayerData.controllerType);
            Assert.Equal("/tmp/pkg/", PlayerData.mediaPlayerData.packagePath);
            Assert.Equal(Vector3.forward, PlayerData.cameraData.cameraDirection);
            Assert.True(PlayerData.cursorData.cursorClick);
            // Only two of the five messages above raise mediaPlayerDataChange.
            Assert.Equal(2, changes);
            // The reset sets the camera direction back to zero and the cursor click to false.
            PlayerInvoke.Invoke("Player Data Reset Default");
            Assert.Equal(Vector3.zero, PlayerData.cameraData.cameraDirection);
            Assert.False(PlayerData.cursorData.cursorClick);
        } finally {
            PlayerData.mediaPlayerDataChange -= changed;
        }
    }

    [Fact]
    public void PlayerStartEscapeAndResetReachTheGame() {
        var seen = new List<string>();
        PlayerUtils.playerStart += () => seen.Add("start");
        PlayerUtils.playerEscape += () => seen.Add("escape");
        PlayerInvoke.Invoke("HR_Player_Start_Message");
        PlayerInvoke.Invoke("HR_Player_Escape_Message");
        // After the reset message, the second start message reaches no callback, so only one
        // "start" is recorded.
        PlayerInvoke.Invoke("HR_Player_Reset_Message");
        PlayerInvoke.Invoke("HR_Player_Start_Message");
        Assert.Equal(new[] { "start", "escape" }, seen);
        // An unknown key logs one error of the form "KEY" + name + " Error".
        var errors = CaptureErrors(() => PlayerInvoke.Invoke("HR_Unknown"));
        Assert.Equal(new[] { "KEYHR_Unknown Error" }, errors);
    }

    [Fact]
    public void PackageCommentSurvivesEncodeThenDecode() {
        var json = "{\"packageName\":\"AirPlaneGame\",\"packageType\":\"GAME\",\"playerVersion\":\"1.2.2\",\"peripheralType\":[1]}";
        // The encoded comment consists only of uppercase hex digits.
        var encoded = HRAssetbundleUtils.Encode(json, "PLACEHOLDER_SECRET", "PLACEHOLDER_SECRET");
        Assert.Matches("^[0-9A-F]+$", encoded);
        Assert.Equal(json, HRAssetbundleUtils.Decode(encoded, "PLACEHOLDER_SECRET", "PLACEHOLDER_SECRET"));
        // Decoding with other keys throws CryptographicException.
        Assert.Throws<System.Security.Cryptography.CryptographicException>(() => HRAssetbundleUtils.Decode(encoded, "OTHERKEY", "OTHERKEY"));
    }
}
