using UnityEngine;
using static HRPlayer.Start.Build;

namespace HRPlayer.Start
{
    // The player's Resources prefabs, built as assets the first time they are loaded.
    internal static class Prefabs
    {
        public static void Register()
        {
            Resources.Register("FunctionButton", FunctionButtonPrefab);
            Resources.Register("Device Item Single", () => DeviceItem("Device Item Single"));
            Resources.Register("Device Item Multiple", () => DeviceItem("Device Item Multiple"));
            Resources.Register("Import GameManager", ImportGameManager);
        }

        // A ring button added by a scene (FunctionButtonController.AddRange): the root with its
        // highlight, the child "Button" with the FunctionButton.
        static Object FunctionButtonPrefab()
        {
            var root = Obj("FunctionButton", null);
            Highlight(root);
            var button = Add<FunctionButton>("Button", root.transform);
            button.container = root;
            button.functionButtonInfo = new FunctionButton.FunctionButtonInfo(string.Empty, null) { buttonObj = root };
            var click = root.AddComponent<ClickCall>();
            click.target = button;
            click.method = "OnClick";
            return root;
        }

        static Object DeviceItem(string name)
        {
            var item = Image(name, null).gameObject.AddComponent<PeripheralUIDeviceItem>();
            item.buttonIMG = item.GetComponent<UnityEngine.UI.Image>();
            item.deviceNameLabel = Text("Device Name", item.transform);
            var click = item.gameObject.AddComponent<ClickCall>();
            click.target = item;
            click.method = "Connect";
            return item.gameObject;
        }

        // The scene manager a game package's scene gets (ModelFileManager): kept across the game's scenes.
        static Object ImportGameManager()
        {
            return SceneRoot<VRImportGameSceneManager>("Import GameManager", Scenes.RING, FunctionButton2DType.CALIBRATION).gameObject;
        }
    }
}
