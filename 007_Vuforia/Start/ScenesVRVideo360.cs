using RenderHeads.Media.AVProVideo;
using static HRPlayer.Start.Build;

namespace HRPlayer.Start
{
    internal static partial class Scenes
    {
        // A 360 video on its sphere; its light and volume are the ring's LIGHT and VOLUME buttons (Video360Controller).
        static void VRVideo360()
        {
            var video = Video("Video Sphere");
            video.videoTarget.AddComponent<UpdateStereoMaterial>();
            video.videoTarget.AddComponent<ApplyToMesh>();
            var manager = SceneRoot<VR360VideoSceneManager>("VR Video 360 Manager",
                new[] { FunctionButtonType.BACK, FunctionButtonType.CALIBRATION, FunctionButtonType.VOLUME, FunctionButtonType.LIGHT },
                FunctionButton2DType.CALIBRATION, FunctionButton2DType.SWITCH_SCREEN);
            manager.videoController = Add<Video360Controller>("Video 360 Controller", null);
        }

        // The player's ring buttons LIGHT and VOLUME carry the 360 video's light and volume, each with its bar (shown by a click on the button).
        public static void RingBar(FunctionButton button)
        {
            var type = button.functionButtonInfo.settingType;
            if (type == FunctionButtonType.LIGHT)
            {
                var light = button.gameObject.AddComponent<Video360Light>();
                light.progressbarContainer = Obj("Light Level", button.container.transform, false);
                light.progressbar = Progressbar("Light Bar", light.progressbarContainer.transform);
                Clickable(light.progressbar.gameObject, light.OnHover);
            }
            else if (type == FunctionButtonType.VOLUME)
            {
                var volume = button.gameObject.AddComponent<Video360Volume>();
                volume.progressbarContainer = Obj("Volume Level", button.container.transform, false);
                volume.progressbar = Progressbar("Volume Bar", volume.progressbarContainer.transform);
                Clickable(volume.progressbar.gameObject, volume.OnHover);
            }
        }
    }
}
