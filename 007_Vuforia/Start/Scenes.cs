using System.Collections.Generic;
using HRMirror.Player.UI;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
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
            SceneManager.RegisterSceneBuilder(PlayerManager.VR_VIDE0, VRVideo);
            SceneManager.RegisterSceneBuilder(PlayerManager.VR_VIDE0_360, VRVideo360);
            SceneManager.RegisterSceneBuilder(PlayerManager.VR_MODEL_BASE, VRModelBase);
            SceneManager.RegisterSceneBuilder(PlayerManager.VR_MODEL_HRPACKAGE_MODEL, VRModelHRPackageModel);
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
            video.videoTarget.AddComponent<ApplyToMaterial>();
            var manager = SceneRoot<VRNormalVideoSceneManager>("VR Video Manager", RING, FunctionButton2DType.CALIBRATION, FunctionButton2DType.SWITCH_SCREEN);
            manager.videoController = VideoControls(video.videoTarget);
            manager.videoControllerSingle = VideoScreenControls();
            manager.multipleScreen.Add(manager.videoController.gameObject);
            manager.singleScreen.Add(manager.videoControllerSingle.gameObject);
        }

        // An .obj or .fbx model.
        static void VRModelBase()
        {
            var manager = SceneRoot<VRBaseModelSceneManager>("VR Model Manager", RING, FunctionButton2DType.CALIBRATION, FunctionButton2DType.SWITCH_SCREEN);
            manager.modelContainer = Obj("Model Container", null);
            manager.lightObj = Obj("Model Light", null).transform;
        }

        // A MODEL package: its main prefab, with the move/zoom/rotate panels around the selected part.
        static void VRModelHRPackageModel()
        {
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
            var video = Add<VideoUtils>("Video", null);
            video.mediaPlayer = video.gameObject.AddComponent<MediaPlayer>();
            video.videoTarget = Obj(surface, video.transform, false);
            video.videoTarget.transform.position = new Vector3(0, 0, 10);
            video.videoTarget.AddComponent<MeshRenderer>();
            video.sourceList = new List<VideoSourceInformation>
            {
                new VideoSourceInformation { videoSourceType = VideoSourceType.Normal, material = Material(surface), texturePropertyName = "_MainTex" }
            };
            return video;
        }

        static Progressbar3D Progressbar(string name, Transform parent)
        {
            var bar = Add<Progressbar3D>(name, parent);
            bar.endpoint1 = Obj("Start", bar.transform).transform;
            bar.endpoint2 = Obj("End", bar.transform).transform;
            bar.endpoint2.localPosition = Vector3.right;
            bar.dot = Obj("Dot", bar.transform).transform;
            return bar;
        }

        // The 3D controls below the video (Multiple).
        static VideoNormalController VideoControls(GameObject videoTarget)
        {
            var controls = Add<VideoNormalController>("Video Controls", null);
            var bar = controls.transform;
            controls.controller = controls.gameObject;
            controls.videoTarget = videoTarget;
            controls.offset = 0.5f;

            var playPause = Add<VideoNormalPlayPause>("Play Pause", bar);
            playPause.container = playPause.gameObject;
            playPause.playIcon = Obj("Play Icon", playPause.transform);
            playPause.pauseIcon = Obj("Pause Icon", playPause.transform);
            playPause.playHighlight = Highlight(playPause.playIcon);
            playPause.pauseHighlight = Highlight(playPause.pauseIcon);
            Clickable(playPause.gameObject, playPause.ToggolePlayPause);
            controls.playPuaseButton = playPause;

            var light = Add<VideoNormalLight>("Light", bar);
            light.container = light.gameObject;
            light.highlight = Highlight(light.gameObject);
            light.progressbarContainer = Obj("Light Level", light.transform, false);
            light.progressbar = Progressbar("Light Bar", light.progressbarContainer.transform);
            Clickable(light.gameObject, light.ToggleEnabled);
            Clickable(light.progressbar.gameObject, light.OnClick);
            controls.lightButton = light;

            var volume = Add<VideoNormalVolume>("Volume", bar);
            volume.container = volume.gameObject;
            volume.highlight = Highlight(volume.gameObject);
            volume.progressbarContainer = Obj("Volume Level", volume.transform, false);
            volume.progressbar = Progressbar("Volume Bar", volume.progressbarContainer.transform);
            Clickable(volume.gameObject, volume.ToggleEnabled);
            Clickable(volume.progressbar.gameObject, volume.OnClick);
            controls.volumeButton = volume;

            var time = Add<VideoNormalTime>("Time", bar);
            time.container = time.gameObject;
            time.currentTimeMesh = Add<TextMesh>("Current Time", time.transform);
            time.allTimeMesh = Add<TextMesh>("Duration", time.transform);
            time.progressbar = Progressbar("Time Bar", time.transform);
            Clickable(Add<BoxCollider>("Collider", time.progressbar.transform).gameObject, time.OnClick);
            controls.time = time;

            var rotate = Add<VideoNormalRotate>("Rotate", bar);
            rotate.container = rotate.gameObject;
            rotate.highlight = Highlight(rotate.gameObject);
            Clickable(rotate.gameObject, rotate.ToggleRotate);
            controls.rotateButton = rotate;
            return controls;
        }

        // The screen controls (Single).
        static VideoNormalControllerSingle VideoScreenControls()
        {
            var controls = Add<VideoNormalControllerSingle>("Video Screen Controls", null);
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
            controls.time = time;
            return controls;
        }
    }
}
