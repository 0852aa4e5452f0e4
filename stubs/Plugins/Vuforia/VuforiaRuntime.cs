// Stand-in for the Vuforia SDK: configuration, runtime start-up, eyewear viewer types and mode switches, as successful no-ops that record state.
using System;
using UnityEngine;

namespace Vuforia
{
    public enum DistortionRenderingMode { None, SingleTexture, FullScreen }
    public enum ViewerButtonType { NONE, MAGNET, FINGER_TOUCH, BUTTON_TOUCH }
    public enum ViewerTrayAlignment { BOTTOM, CENTER, TOP }

    public class DigitalEyewearARController
    {
        public enum EyewearType { None, OpticalSeeThrough, VideoSeeThrough }

        [Serializable]
        public class SerializableViewerParameters
        {
            public string Name;
            public string Manufacturer;
            public float Version;
            public ViewerButtonType ButtonType;
            public bool ContainsMagnet;
            public Vector2 DistortionCoefficients;
            public Vector4 FieldOfView;
            public float InterLensDistance;
            public float LensCenterToTrayDistance;
            public float ScreenToLensDistance;
            public ViewerTrayAlignment TrayAlignment;
        }
    }

    public class VuforiaAbstractConfiguration : ScriptableObject
    {
        [Serializable]
        public class GenericVuforiaConfiguration
        {
            // The player starts Vuforia itself (MultipleVirtualPlayerController.Init, with its custom viewer), so the
            // configuration asks for delayed initialisation.
            public bool DelayedInitialization = true;
        }

        [Serializable]
        public class DigitalEyewearConfiguration
        {
            public DistortionRenderingMode DistortionRenderingMode;
            public DigitalEyewearARController.EyewearType EyewearType;
            public bool UseCustomViewer;
            public DigitalEyewearARController.SerializableViewerParameters CustomViewer;
        }

        public GenericVuforiaConfiguration Vuforia = new GenericVuforiaConfiguration();
        public DigitalEyewearConfiguration DigitalEyewear = new DigitalEyewearConfiguration();

        static VuforiaAbstractConfiguration instance;
        public static VuforiaAbstractConfiguration Instance
        {
            get
            {
                if (instance == null)
                    instance = BehaviourComponentFactory.Instance?.CreateVuforiaConfiguration() ?? CreateInstance<VuforiaAbstractConfiguration>();
                return instance;
            }
        }
    }

    public interface IUnityPlayer { }
    public class NullUnityPlayer : IUnityPlayer { }
    public class AndroidUnityPlayer : IUnityPlayer { }
    public class IOSUnityPlayer : IUnityPlayer { }
    public class PlayModeUnityPlayer : IUnityPlayer { }
    public class WSAUnityPlayer : IUnityPlayer { }

    public class VuforiaRuntime
    {
        public static VuforiaRuntime Instance { get; } = new VuforiaRuntime();
        public IUnityPlayer Platform { get; private set; }
        public bool HasInitialized { get; private set; }

        public void InitPlatform(IUnityPlayer player) { Platform = player; }
        /// <summary>
        /// HasInitialized turns true at once and nothing is started. In the SDK, this call begins
        /// an initialisation that finishes later.
        /// </summary>
        public void InitVuforia() { HasInitialized = true; }
    }

    public static class VuforiaRuntimeUtilities
    {
        public static bool SleepModeDisabled { get; private set; }
        /// <summary>
        /// Always true here, and IsWSARuntime is always false, whatever the player settings or
        /// platform.
        /// </summary>
        public static bool IsVuforiaEnabled() => true;
        public static bool IsPlayMode() => Application.isEditor;
        public static bool IsWSARuntime() => false;
        /// <summary>
        /// Only records a flag here, while the SDK changes the screen's sleep timeout.
        /// </summary>
        public static void DisableSleepMode() { SleepModeDisabled = true; }
        public static void ResetSleepMode() { SleepModeDisabled = false; }
    }

    public class MixedRealityController
    {
        public enum Mode { HANDHELD_AR, HANDHELD_VR, VIEWER_AR, VIEWER_VR, ROTATIONAL_HANDHELD_AR, ROTATIONAL_VIEWER_AR }
        public static MixedRealityController Instance { get; } = new MixedRealityController();
        public Mode CurrentMode { get; private set; } = Mode.HANDHELD_AR;
        public void SetMode(Mode mode) { CurrentMode = mode; }
    }

    public class VideoBackgroundManager
    {
        public static VideoBackgroundManager Instance { get; } = new VideoBackgroundManager();
        public bool VideoBackgroundEnabled { get; private set; } = true;
        public void SetVideoBackgroundEnabled(bool enabled) { VideoBackgroundEnabled = enabled; }
    }
}
