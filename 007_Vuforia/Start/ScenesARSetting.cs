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
            manager.leftButton = FillButton("Left Button", manager.transform, -2);
            manager.rightButton = FillButton("Right Button", manager.transform, 2);
            manager.dispaleLabel = Text("Eye Distance", manager.transform);
            Clickable(Image("Enter AR", manager.transform).gameObject, manager.EnterAR);
        }

        // Level ahead of the gaze, left or right of the middle.
        static SupperButton FillButton(string name, Transform parent, float x)
        {
            var button = Image(name, parent).gameObject.AddComponent<SupperButton>();
            button.transform.localPosition = new Vector3(x, 0, 10);
            Collider(button.gameObject, Vector3.zero, new Vector3(1, 1, 0.1f));
            button.fillTime = 1;
            button.repeatButton = true;
            return button;
        }
    }
}
