/*
 * Builds the player's whole start-scene hierarchy in code from PlayerOptions. It creates a root
 * with PlayerManager and a Managers object holding every manager, with the command-line settings
 * copied onto the Editor bridge and config. Then come the camera rig, three controllers, the AR
 * cursor, the aim reticle, the loading icon, the 3D settings ring and 2D bar, and the peripheral
 * pairing panels. References between components are assigned as fields right after each object is
 * made, and some lookups rely on exact names the helpers produce, such as "<name> View".
 */
using System.Collections.Generic;
using System.Linq;
using HRKit.Player.Internal;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vuforia;
using static HRPlayer.Start.Build;

namespace HRPlayer.Start
{
    // The player's object tree, as the first scene held it. Components are added in an order
    // that lets every Awake find what it reads (PlayerManager first, then the managers).
    internal static class PlayerTree
    {
        public static void Build(PlayerOptions options)
        {
            var root = Obj("HR Player", null).transform;
            // PlayerManager goes on the root first. Its info objects start empty, and the Managers
            // object is stored on it as the container.
            var player = root.gameObject.AddComponent<PlayerManager>();
            player.isTestProject = false;
            player.playerInfo = new PlayerInfo();
            player.mediaInfo = new MediaInfo();

            var managers = Obj("Managers", root);
            player.managersContainer = managers;
            var editorConnect = managers.AddComponent<EditorConnect>();
            editorConnect.entranceType = options.entrance;
            // The load type and file go into the bridge's load info. The screen mode travels in a
            // fresh PlayerInfo that carries nothing else from options.
            editorConnect.editorLoadInfo = new EditorConnect.EditorLoadInfo { loadMediaType = options.load, fileStr = options.file };
            editorConnect.editorModeInformation = new PlayerInfo { screenMode = options.screen };
            editorConnect.netUseabled = options.net;
            // Two local paths: --local first, then an empty string.
            editorConnect.localFilePaths = new[] { options.local, string.Empty };
            var editorConfig = managers.AddComponent<EditorConfig>();
            editorConfig.useAR = options.ar;
            editorConfig.usePeripheral = options.peripheral;
            editorConfig.languageType = options.language;
            managers.AddComponent<CalibrationSceneManager>();
            managers.AddComponent<ConfigManager>();
            var connect = managers.AddComponent<ConnectManager>();
            // ConnectManager gets its own PlayerInfo and MediaInfo, separate from the ones on
            // PlayerManager.
            connect.playerInfo = new PlayerInfo();
            connect.mediaInfo = new MediaInfo();
            var cursorManager = managers.AddComponent<CursorManager>();
            var eyesAim = managers.AddComponent<EyesAimManager>();
            var loading = managers.AddComponent<LoadingUIManager>();
            managers.AddComponent<ModelFileManager>();
            var peripheralConnect = managers.AddComponent<PeripheralConnectManager>();
            // --peripheral turns on both the config's peripheral use and the peripheral manager's
            // debug info.
            managers.AddComponent<PeripheralManager>().debugInfo = options.peripheral;
            managers.AddComponent<ResourceManager>();
            var setting = managers.AddComponent<SettingManager>();
            managers.AddComponent<SwitchSceneManager>();
            managers.AddComponent<WebDataManager>();

            Add<AndroidMessageManager>("Android Message Manager", root).gameObject.AddComponent<HostBackKey>();
            Add<EventSystem>("Event System", root).gameObject.AddComponent<HRInputModule>();
            Obj("Extension Don Destroy Container", root);

            // RotateCamera: ClearExtension destroys the camera rotater's children except "...(Destroy Except)".
            player.rotateCamera = Add<RotateCamera>("Rotate Camera", root);
            // Rotater and Camera Rotater are both direct children of the rotate camera. The
            // extension UI container and calibration direction go under Camera Rotater.
            player.rotateCamera.rotater = Obj("Rotater", player.rotateCamera.transform).transform;
            player.rotateCamera.cameraRotater = Obj("Camera Rotater", player.rotateCamera.transform).transform;
            Obj("Extension UI Container(Destroy Except)", player.rotateCamera.cameraRotater);
            Obj("Calibration Direction", player.rotateCamera.cameraRotater);

            var controllers = Obj("Controllers", root).transform;
            // Three controllers are built, of types Camera, Gyroscope and Eyes. The single one
            // gets one camera, and the head and AR ones a left and a right eye each. No
            // Peripheral-type controller is built here.
            Controller<SinglePlayerController>("Single Controller", controllers, PlayerControllerType.Camera, "Main Camera");
            Controller<MultipleHeadPlayerController>("Head Controller", controllers, PlayerControllerType.Gyroscope, "Left Eye Camera", "Right Eye Camera");
            // This name fixes the path "AR Controller/AR Controller View" that the next Find uses,
            // so renaming it breaks that lookup.
            Controller<MultipleVirtualPlayerController>("AR Controller", controllers, PlayerControllerType.Eyes, "Left Eye Camera", "Right Eye Camera");
            // Vuforia's AR camera: its component factory is set when the Eyes controller first shows its view.
            controllers.Find("AR Controller/AR Controller View").gameObject.AddComponent<Vuforia.ComponentFactoryStarterBehaviour>();

            BuildCursor(cursorManager, root);

            // The aim container holds the reticle circle, with its fill image, and the reticle
            // point image.
            var aim = Obj("Eyes Aim", root).transform;
            eyesAim.container = aim;
            eyesAim.reticleCircle = Obj("Reticle Circle", aim);
            Image("Reticle Fill", eyesAim.reticleCircle.transform);
            eyesAim.reticlePoint = Image("Reticle Point", aim).gameObject;

            // The loading icon starts hidden, and its text gets its string through
            // LocalizationLoad from the given key.
            loading.loadingICONContainer = Obj("Loading Icon", root, false);
            Text("Loading Text", loading.loadingICONContainer.transform).gameObject.AddComponent<LocalizationLoad>().key = "加载场景中";
            // The ring is built at the root, outside any canvas. The 2D bar, escape and setting
            // buttons share the Screen UI canvas.
            setting.functionButtonController = BuildFunctionRing(root);

            var screenUI = Add<Canvas>("Screen UI", root).transform;
            setting.functionButton2DController = BuildFunctionBar(screenUI);
            // The escape and setting buttons call the setting manager's Close and Setting, and the
            // escape mask starts hidden.
            setting.escapeButton = Button("Escape Button", screenUI, setting.Close).gameObject;
            setting.settingButton = Button("Setting Button", screenUI, setting.Setting).gameObject;
            setting.escapeMask = Image("Escape Mask", screenUI, false).gameObject;

            var peripheralUI = Add<Canvas>("Peripheral UI", root).transform;
            // The single UI comes first and the multiple UI second in this array.
            peripheralConnect.uiControllers = new PeripheralUIControllerAbstrct[]
            {
                PeripheralSingleUI(peripheralUI, peripheralConnect), PeripheralMultipleUI(peripheralUI, peripheralConnect)
            };
        }

        static void Controller<T>(string name, Transform parent, PlayerControllerType type, params string[] eyes) where T : PlayerController
        {
            // The view object starts inactive, so a controller's cameras stay off until its view
            // is shown.
            var controller = Add<T>(name, parent);
            controller.controllerType = type;
            controller.container = Obj(name + " View", controller.transform, false);
            controller.cameraContainer = Obj(name + " Cameras", controller.container.transform).transform;
            // One camera per eye name, each tagged MainCamera. Only the first one gets
            // HRPhysicsRaycast, and the UI camera carries the "UI Camera" tag.
            controller.mainCamera = eyes.Select(eye => Camera(eye, controller.cameraContainer, "MainCamera")).ToList();
            controller.mainCamera[0].gameObject.AddComponent<HRPhysicsRaycast>();
            controller.uiCamera = new List<Camera> { Camera("UI Camera", controller.cameraContainer, "UI Camera") };
        }

        // The AR cursor: a tracked image target that carries CursorTrackable, and the pointer with its cursor containers.
        static void BuildCursor(CursorManager manager, Transform root)
        {
            // The image target is a child of the cursor, kept separate from the pointer.
            // CursorManager's controller is that target's transform.
            var cursor = Add<Cursor>("Cursor", root);
            var target = Obj("Cursor Image Target", cursor.transform);
            target.AddComponent<ImageTargetBehaviour>();
            cursor.cursorTrackable = target.AddComponent<CursorTrackable>();
            cursor.cursor = Obj("Cursor Pointer", cursor.transform);
            // The normal, down and click-particle containers sit under the pointer. The default
            // cursor images and particle go into them and are also handed to the manager.
            cursor.cursorNormalContainer = Obj("Normal Cursors", cursor.cursor.transform).transform;
            cursor.cursorDownContainer = Obj("Down Cursors", cursor.cursor.transform).transform;
            cursor.cursorParticleContainer = Obj("Click Particles", cursor.cursor.transform).transform;
            manager.cursor = cursor;
            manager.controller = target.transform;
            manager.defaultCursorNormal = Image("Default Cursor", cursor.cursorNormalContainer).gameObject;
            manager.defaultCursorDown = Image("Default Cursor Down", cursor.cursorDownContainer).gameObject;
            manager.defaultCursorClickParticle = Add<ParticleSystem>("Default Click Particle", cursor.cursorParticleContainer).gameObject;
        }

        // The 3D settings ring: a FunctionButton per FunctionButtonType, named as the type, each
        // showing its "<type> Button" (hidden until a scene asks for it).
        static FunctionButtonController BuildFunctionRing(Transform root)
        {
            var ring = Add<FunctionButtonController>("Function Ring", root);
            ring.transform.localPosition = new Vector3(0, 2, 0);   // above the gaze, clear of what lies ahead
            ring.containerPivot = Obj("Ring Pivot", ring.transform).transform;
            // One holder per enum value, in the enum's order. Each holder is named after its type
            // and holds a hidden container named "<type> Button".
            foreach (FunctionButtonType type in System.Enum.GetValues(typeof(FunctionButtonType)))
            {
                var name = type.ToString();
                var holder = Obj(name, ring.containerPivot);
                // SWITCH_VIRTUAL gets the FunctionButtonSwitchVirtual subclass; every other type
                // gets the plain FunctionButton.
                var button = type == FunctionButtonType.SWITCH_VIRTUAL ? holder.AddComponent<FunctionButtonSwitchVirtual>() : holder.AddComponent<FunctionButton>();
                button.container = Obj(name + " Button", holder.transform, false);
                button.functionButtonInfo = new FunctionButton.FunctionButtonInfo(type, button.container);
                // Highlight takes the material named "<type> Button". The box collider gives the
                // container something to hit, and Clickable routes the hit to the button's
                // OnClick.
                Highlight(button.container);
                button.container.AddComponent<BoxCollider>();
                button.container.layer = 5;   // UI: the model selectors skip it
                Clickable(button.container, button.OnClick);
                // Handed to Scenes.RingBar once wired, before the switch-only fields below are
                // set.
                Scenes.RingBar(button);
                var switchVirtual = button as FunctionButtonSwitchVirtual;
                if (switchVirtual != null)
                {
                    // The switch button's icon material is "<type> Icon", and its icon object sits
                    // inside the container. White and gray are its active and inactive colours.
                    switchVirtual.activeMaterial = Material(name + " Icon");
                    switchVirtual.activeColor = Color.white;
                    switchVirtual.inactiveColor = Color.gray;
                    switchVirtual.button = Obj(name + " Icon", button.container.transform);
                }
            }
            return ring;
        }

        // The 2D settings bar: one FunctionButton2D per FunctionButton2DType, named as the type.
        static FunctionButton2DController BuildFunctionBar(Transform screenUI)
        {
            var bar = Add<FunctionButton2DController>("Function Bar", screenUI);
            bar.icon = Image("Function Bar Icon", bar.transform, false).gameObject;
            bar.container = Add<RectTransform>("Function Bar Buttons", bar.transform);
            // Buttons are 120 by 120 with 20 between them.
            bar.buttonSize = new Vector2(120, 120);
            bar.buttonSpacing = 20;
            foreach (FunctionButton2DType type in System.Enum.GetValues(typeof(FunctionButton2DType)))
            {
                // Each 2D button is its own container, with an "<type> Icon" image and a null
                // container in its info. Clicks arrive through a UI Button.
                var button = Add<FunctionButton2D>(type.ToString(), bar.container);
                button.container = button.gameObject;
                button.icon = Image(type + " Icon", button.transform);
                button.functionButtonInfo = new FunctionButton2D.FunctionButtonInfo(type, null);
                button.gameObject.AddComponent<Button>().onClick.AddListener(button.OnClick);
            }
            return bar;
        }

        static T PeripheralUI<T>(string name, Transform parent) where T : PeripheralUIControllerAbstrct
        {
            var ui = Add<T>(name, parent);
            // The panel starts hidden, and its device list lays items out in a grid of 600 by 100
            // cells.
            ui.uiContainer = Obj(name + " Panel", ui.transform, false);
            var panel = ui.uiContainer.transform;
            ui.deviceItemContainer = Add<RectTransform>("Device List", panel);
            ui.deviceItemContainer.gameObject.AddComponent<GridLayoutGroup>().cellSize = new Vector2(600, 100);
            ui.uiSignal = Add<PeripheralUISignal>("Signal", panel);
            ui.uiSignal.container = ui.uiSignal.gameObject;
            ui.uiSignal.targetIMG = Image("Signal Icon", ui.uiSignal.transform);
            // Three signal sprites are loaded by name from the Resources root, in order 1 to 3; a
            // missing one stays null.
            ui.uiSignal.sprites = new[] { "Signal 1", "Signal 2", "Signal 3" }.Select(Resources.Load<Sprite>).ToArray();
            ui.tipLabel = Text("Tip", panel);
            return ui;
        }

        static PeripheralUIControllerAbstrct PeripheralSingleUI(Transform parent, PeripheralConnectManager manager)
        {
            var ui = PeripheralUI<PeripheralUIControllerSingle>("Peripheral Single UI", parent);
            // In the single UI, entering without a device is a UI Button calling EntranceScene.
            ui.entranceSceneButton = Button("Enter Without Device", ui.uiContainer.transform, manager.EntranceScene).gameObject;
            return ui;
        }

        static PeripheralUIControllerAbstrct PeripheralMultipleUI(Transform parent, PeripheralConnectManager manager)
        {
            var ui = PeripheralUI<PeripheralUIControllerMulti>("Peripheral Multiple UI", parent);
            var panel = ui.uiContainer.transform;
            // In the multiple UI, the same entrance is an image with a Clickable trigger instead
            // of a Button, with white and gray as its active and inactive colours.
            ui.entranceSceneButton = Image("Enter Without Device", panel).gameObject;
            Clickable(ui.entranceSceneButton, manager.EntranceScene);
            ui.entranceButtonActiveColor = Color.white;
            ui.entranceButtonInactiveColor = Color.gray;
            // The up and down scroll buttons differ only in name and scroll type.
            ui.scrollButtonUp = ScrollButton("Scroll Up", panel, PeripheralUIScrollButton.ScrollButtonType.ScrollUp);
            ui.scrollButtonDown = ScrollButton("Scroll Down", panel, PeripheralUIScrollButton.ScrollButtonType.ScrollDown);
            return ui;
        }

        static PeripheralUIScrollButton ScrollButton(string name, Transform parent, PeripheralUIScrollButton.ScrollButtonType type)
        {
            // A click on the scroll button calls its ScrollButtonDown, and its icon is a child
            // image named "<name> Icon".
            var button = Image(name, parent).gameObject.AddComponent<PeripheralUIScrollButton>();
            button.scrollButtonType = type;
            button.icon = Image(name + " Icon", button.transform);
            button.activeColor = Color.white;
            button.inactiveColor = Color.gray;
            Clickable(button.gameObject, button.ScrollButtonDown);
            return button;
        }
    }
}
