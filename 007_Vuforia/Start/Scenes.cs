/*
 * Registers one builder per player scene name, and each builder creates that scene's objects
 * through the Build helpers and fills its components' fields with them. The video and model scenes
 * start from SceneRoot with the RING buttons and their 2D button types. Gaze input pairs a
 * BoxCollider from Collider with a Clickable trigger whose click, enter, exit and hover events
 * call component methods. Depth is set on z: the video surface at 10, its control row at 9, a
 * model at 5.
 */
using System.Collections.Generic;
using HRMirror.Player.UI;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static HRPlayer.Start.Build;

namespace HRPlayer.Start
{
    // The player's scenes, each with only the objects and fields its code looks up.
    internal static partial class Scenes
    {
        // The 3D ring buttons a media scene shows.
        public static readonly FunctionButtonType[] RING = { FunctionButtonType.BACK, FunctionButtonType.CALIBRATION, FunctionButtonType.SWITCH_VIRTUAL };

        public static void Register()
        {
            SceneManager.RegisterSceneBuilder(PlayerManager.MEDIA_JUMPER, MediaJumper);
            SceneManager.RegisterSceneBuilder(PlayerManager.CALIBRATION_SCENE, CalibrationScene);
            SceneManager.RegisterSceneBuilder(PlayerManager.VR_VIDEO, VRVideo);
            SceneManager.RegisterSceneBuilder(PlayerManager.VR_VIDEO_360, VRVideo360);
            SceneManager.RegisterSceneBuilder(PlayerManager.VR_MODEL_BASE, VRModelBase);
            SceneManager.RegisterSceneBuilder(PlayerManager.VR_MODEL_HRPACKAGE_MODEL, VRModelHRPackageModel);
            SceneManager.RegisterSceneBuilder(PlayerManager.AR_SETTING, ARSetting);
            SceneManager.RegisterSceneBuilder(PlayerManager.AR_MODE, ARMode);
        }

        // Between media: empty (no BaseSceneManager).
        static void MediaJumper()
        {
        }

        // Shown while the target scene loads; the logo only until the first calibration.
        static void CalibrationScene()
        {
            var controller = Add<CalibrationSceneController>("Calibration", null);
            controller.logo = Image("Logo", controller.transform).gameObject;
        }

        // A flat video: the 3D controls in Multiple, the screen controls in Single.
        static void VRVideo()
        {
            var video = Video("Video Screen");
            // ApplyToMaterial goes on the surface object itself, beside the MeshRenderer that
            // Video added.
            video.videoTarget.AddComponent<ApplyToMaterial>();
            // Besides the RING buttons, SceneRoot gets the CALIBRATION and SWITCH_SCREEN 2D
            // buttons; both model scenes ask for the same pair.
            var manager = SceneRoot<VRNormalVideoSceneManager>("VR Video Manager", RING, FunctionButton2DType.CALIBRATION, FunctionButton2DType.SWITCH_SCREEN);
            manager.videoController = VideoControls(video.videoTarget);
            manager.videoControllerSingle = VideoScreenControls();
            // Each control root goes in the list for its mode: the 3D row under multipleScreen,
            // the Canvas set under singleScreen.
            manager.multipleScreen.Add(manager.videoController.gameObject);
            manager.singleScreen.Add(manager.videoControllerSingle.gameObject);
        }

        // An .obj or .fbx model.
        static void VRModelBase()
        {
            var manager = SceneRoot<VRBaseModelSceneManager>("VR Model Manager", RING, FunctionButton2DType.CALIBRATION, FunctionButton2DType.SWITCH_SCREEN);
            // The model container sits at z = 5, half as far as the video surface; lightObj is
            // only the Transform of an empty object, with no Light component added here.
            manager.modelContainer = Obj("Model Container", null);
            manager.modelContainer.transform.position = new Vector3(0, 0, 5);
            manager.lightObj = Obj("Model Light", null).transform;
        }

        // A MODEL package: its main prefab, with the move/zoom/rotate panels around the selected part.
        static void VRModelHRPackageModel()
        {
            // Both panels and the size bar are children of Model UI, so moving uiContainer moves
            // them all. controlUI holds Move and Setting; settingUI holds Zoom, Rotate and Setting
            // Back. Both panels are created with the false argument.
            var manager = SceneRoot<VRImportModelSceneManager>("VR Import Model Manager", RING, FunctionButton2DType.CALIBRATION, FunctionButton2DType.SWITCH_SCREEN);
            manager.modelContainer = Obj("Model Container", null);
            manager.uiContainer = Obj("Model UI", null);
            var ui = manager.uiContainer.transform;
            manager.controlUI = Obj("Model Control UI", ui, false);
            ModelButton("Model Move", manager.controlUI, manager.ModelTranslate);
            ModelButton("Model Setting", manager.controlUI, manager.ModelSetting);
            manager.settingUI = Obj("Model Setting UI", ui, false);
            ModelButton("Model Zoom", manager.settingUI, manager.SettingZoom);
            ModelButton("Model Rotate", manager.settingUI, manager.SettingRotate);
            ModelButton("Model Setting Back", manager.settingUI, manager.SettingBack);
            // The Model Size bar keeps Progressbar's default span, Start at the origin and End at
            // (1, 0, 0), and is deactivated right after it is built.
            manager.progressbar = Progressbar("Model Size", ui);
            manager.progressbar.gameObject.SetActive(false);
        }

        static void ModelButton(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
        {
            var button = Obj(name, parent.transform);
            Highlight(button);
            Clickable(button, onClick);
        }

        // The video player and its surface (shown from the first frame on).
        static VideoUtils Video(string surface)
        {
            // The MediaPlayer goes on the same object as VideoUtils; the surface is a child
            // created with the false argument and given a MeshRenderer.
            var video = Add<VideoUtils>("Video", null);
            video.mediaPlayer = video.gameObject.AddComponent<MediaPlayer>();
            video.videoTarget = Obj(surface, video.transform, false);
            video.videoTarget.transform.position = new Vector3(0, 0, 10);
            video.videoTarget.AddComponent<MeshRenderer>();
            // One Normal source is listed, naming the surface's material from Material(surface)
            // and _MainTex as its texture property.
            video.sourceList = new List<VideoSourceInformation>
            {
                new VideoSourceInformation { videoSourceType = VideoSourceType.Normal, material = Material(surface), texturePropertyName = "_MainTex" }
            };
            return video;
        }

        static Progressbar3D Progressbar(string name, Transform parent)
        {
            // Start stays at the bar's local origin and End defaults to one unit along x. Callers
            // move End, and for the pager Start too, to set length and direction: (6, 0, 0) for
            // the time bar, (0, 2, 0) for a level bar.
            var bar = Add<Progressbar3D>(name, parent);
            bar.endpoint1 = Obj("Start", bar.transform).transform;
            bar.endpoint2 = Obj("End", bar.transform).transform;
            bar.endpoint2.localPosition = Vector3.right;
            bar.dot = Obj("Dot", bar.transform).transform;
            return bar;
        }

        // The 3D controls below the video (Multiple), in a row in front of it: hidden until the gaze enters
        // their strip, each button and bar a collider the gaze ray hits.
        static VideoNormalController VideoControls(GameObject videoTarget)
        {
            var controls = Add<VideoNormalController>("Video Controls", null);
            var bar = controls.transform;
            // The row stands at z = 9, one unit in front of the surface. Its strip collider is
            // centred 0.5 further out, 12 wide and 1.5 high, covering x from -6 to 6 around the
            // buttons. The click handler is empty because only the strip's enter and exit are
            // used, to show and hide the row.
            bar.position = new Vector3(0, 0, 9);
            controls.controller = controls.gameObject;
            controls.videoTarget = videoTarget;
            controls.offset = 0.5f;
            Collider(controls.gameObject, new Vector3(0, 0, 0.5f), new Vector3(12, 1.5f, 0.1f));
            var strip = Clickable(controls.gameObject, _ => { });
            strip.onEnter.AddListener(_ => controls.EnterVisible());
            strip.onExit.AddListener(_ => controls.ExitVisible());

            // Along the row the parts sit at x = -5 (play/pause), -4 to 2 (time bar), 3 (light), 4
            // (volume) and 5 (rotate). The 0.8 by 0.8 button colliders leave 0.2 between
            // neighbours one unit apart.
            var playPause = Add<VideoNormalPlayPause>("Play Pause", bar, false);
            playPause.transform.localPosition = new Vector3(-5, 0, 0);
            playPause.container = playPause.gameObject;
            playPause.playIcon = Obj("Play Icon", playPause.transform);
            playPause.pauseIcon = Obj("Pause Icon", playPause.transform);
            playPause.playHighlight = Highlight(playPause.playIcon);
            playPause.pauseHighlight = Highlight(playPause.pauseIcon);
            Collider(playPause.gameObject, Vector3.zero, new Vector3(0.8f, 0.8f, 0.1f));
            // The click toggles playback; enter and exit are forwarded without the event data.
            var playPauseClick = Clickable(playPause.gameObject, playPause.ToggolePlayPause);
            playPauseClick.onEnter.AddListener(_ => playPause.Enter());
            playPauseClick.onExit.AddListener(_ => playPause.Exit());
            controls.playPuaseButton = playPause;

            var light = Add<VideoNormalLight>("Light", bar, false);
            light.transform.localPosition = new Vector3(3, 0, 0);
            light.container = light.gameObject;
            light.highlight = Highlight(light.gameObject);
            // The level bar hangs under Light Level, which is created with the false argument.
            // LevelBar receives the light's click, hover, enter and exit handlers.
            light.progressbarContainer = Obj("Light Level", light.transform, false);
            light.progressbar = LevelBar("Light Bar", light.progressbarContainer.transform, light.OnClick, light.OnHover, light.EnterSet, light.ExitSet);
            Collider(light.gameObject, Vector3.zero, new Vector3(0.8f, 0.8f, 0.1f));
            Clickable(light.gameObject, light.ToggleEnabled);
            controls.lightButton = light;

            var volume = Add<VideoNormalVolume>("Volume", bar, false);
            volume.transform.localPosition = new Vector3(4, 0, 0);
            volume.container = volume.gameObject;
            volume.highlight = Highlight(volume.gameObject);
            volume.progressbarContainer = Obj("Volume Level", volume.transform, false);
            volume.progressbar = LevelBar("Volume Bar", volume.progressbarContainer.transform, volume.OnClick, volume.OnHover, volume.EnterSet, volume.ExitSet);
            Collider(volume.gameObject, Vector3.zero, new Vector3(0.8f, 0.8f, 0.1f));
            Clickable(volume.gameObject, volume.ToggleEnabled);
            controls.volumeButton = volume;

            // Time has no position of its own. Its bar is moved to x = -4 and stretched to End at
            // 6, so in row units it runs from -4 to 2.
            var time = Add<VideoNormalTime>("Time", bar, false);
            time.container = time.gameObject;
            time.currentTimeMesh = Add<TextMesh>("Current Time", time.transform);
            time.allTimeMesh = Add<TextMesh>("Duration", time.transform);
            time.progressbar = Progressbar("Time Bar", time.transform);
            time.progressbar.transform.localPosition = new Vector3(-4, 0, 0);
            time.progressbar.endpoint2.localPosition = new Vector3(6, 0, 0);
            // Seeking uses a separate Collider child of the bar. Centred at x = 3 and 6 wide, it
            // spans local x 0 to 6, the same stretch as Start to End, and its clicks go to
            // time.OnClick.
            var seek = Obj("Collider", time.progressbar.transform);
            Collider(seek, new Vector3(3, 0, 0), new Vector3(6, 0.4f, 0.1f));
            Clickable(seek, time.OnClick);
            controls.time = time;

            var rotate = Add<VideoNormalRotate>("Rotate", bar, false);
            rotate.transform.localPosition = new Vector3(5, 0, 0);
            rotate.container = rotate.gameObject;
            rotate.highlight = Highlight(rotate.gameObject);
            Collider(rotate.gameObject, Vector3.zero, new Vector3(0.8f, 0.8f, 0.1f));
            Clickable(rotate.gameObject, rotate.ToggleRotate);
            controls.rotateButton = rotate;
            return controls;
        }

        // A light or volume level: a bar standing above its button that the gaze sets by hovering while pressed, or by a click.
        static Progressbar3D LevelBar(string name, Transform parent, UnityEngine.Events.UnityAction<PointerEventData> click,
            UnityEngine.Events.UnityAction<PointerEventData> hover, UnityEngine.Events.UnityAction enter, UnityEngine.Events.UnityAction exit)
        {
            var level = Progressbar(name, parent);
            // The bar starts 0.6 above its button's centre and runs 2 up to End at (0, 2, 0). Its
            // collider is centred at y = 1, 2 high and 0.4 wide, covering the bar's full length
            // from y 0 to 2.
            level.transform.localPosition = new Vector3(0, 0.6f, 0);
            level.endpoint2.localPosition = new Vector3(0, 2, 0);
            Collider(level.gameObject, new Vector3(0, 1, 0), new Vector3(0.4f, 2, 0.1f));
            var trigger = Clickable(level.gameObject, click);
            // Hover passes the PointerEventData through, while enter and exit drop it to call the
            // parameterless handlers.
            trigger.onHover.AddListener(hover);
            trigger.onEnter.AddListener(_ => enter());
            trigger.onExit.AddListener(_ => exit());
            return level;
        }

        static void Collider(GameObject go, Vector3 center, Vector3 size)
        {
            // Each call adds a new BoxCollider with center and size in local units, so calling it
            // twice on one object leaves two colliders.
            var box = go.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
        }

        // The screen controls (Single).
        static VideoNormalControllerSingle VideoScreenControls()
        {
            var controls = Add<VideoNormalControllerSingle>("Video Screen Controls", null);
            // The Canvas sits on the root so the UI Images, Texts, Buttons and Scrollbars below
            // render through it. None of these parts is given a position here.
            controls.gameObject.AddComponent<Canvas>();
            var bar = controls.transform;

            var playPause = Add<VideoNormalPlayPauseSingle>("Play Pause", bar);
            playPause.container = playPause.gameObject;
            playPause.playIcon = Image("Play Icon", playPause.transform).gameObject;
            playPause.pauseIcon = Image("Pause Icon", playPause.transform).gameObject;
            playPause.gameObject.AddComponent<Button>().onClick.AddListener(playPause.ToggolePlayPause);
            controls.playPuaseButton = playPause;

            var light = Add<VideoNormalLightSingle>("Light", bar);
            light.container = light.gameObject;
            // As in the 3D row, the level group is created with the false argument. Here a UI
            // Scrollbar sets the level, writing each change to lightValue, and a Progressbar3D is
            // kept alongside it.
            light.progressbarContainer = Obj("Light Level", light.transform, false);
            light.progressbar = Progressbar("Light Bar", light.progressbarContainer.transform);
            light.scrollbar = Add<Scrollbar>("Light Scrollbar", light.progressbarContainer.transform);
            light.scrollbar.onValueChanged.AddListener(value => light.lightValue = value);
            light.gameObject.AddComponent<Button>().onClick.AddListener(light.ToggleEnabled);
            controls.lightButton = light;

            var volume = Add<VideoNormalVolumeSingle>("Volume", bar);
            volume.container = volume.gameObject;
            volume.progressbarContainer = Obj("Volume Level", volume.transform, false);
            volume.progressbar = Progressbar("Volume Bar", volume.progressbarContainer.transform);
            volume.scrollbar = Add<Scrollbar>("Volume Scrollbar", volume.progressbarContainer.transform);
            volume.scrollbar.onValueChanged.AddListener(value => volume.volumeValue = value);
            volume.gameObject.AddComponent<Button>().onClick.AddListener(volume.ToggleEnabled);
            controls.volumeButton = volume;

            var time = Add<VideoNormalTimeSingle>("Time", bar);
            time.container = time.gameObject;
            time.currentTimeLabel = Text("Current Time", time.transform);
            time.allTimeLabel = Text("Duration", time.transform);
            time.progressbar = Progressbar("Time Bar", time.transform);
            // The time scrollbar is not stored; its value changes go straight to
            // SeekVideoProgress.
            Add<Scrollbar>("Time Scrollbar", time.transform).onValueChanged.AddListener(time.SeekVideoProgress);
            controls.time = time;
            return controls;
        }
    }
}
