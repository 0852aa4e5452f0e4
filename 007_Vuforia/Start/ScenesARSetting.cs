using UnityEngine;
using static HRPlayer.Start.Build;

namespace HRPlayer.Start
{
    internal static partial class Scenes
    {
        // The eye distance: the left and right fill buttons lower and raise it (repeating while dwelt on), Enter AR saves it.
        static void ARSetting()
        {
            var manager = SceneRoot<ARSettingSceneManager>("AR Setting Manager", new FunctionButtonType[0]);
            manager.leftButton = FillButton("Left Button", manager.transform);
            manager.rightButton = FillButton("Right Button", manager.transform);
            manager.dispaleLabel = Text("Eye Distance", manager.transform);
            Clickable(Image("Enter AR", manager.transform).gameObject, manager.EnterAR);
        }

        static SupperButton FillButton(string name, Transform parent)
        {
            var button = Image(name, parent).gameObject.AddComponent<SupperButton>();
            button.fillTime = 1;
            button.repeatButton = true;
            return button;
        }
    }
}
