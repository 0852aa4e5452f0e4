/*
 * Sets up Vuforia at startup through two Unity load hooks that run in a fixed order. InitPlatform
 * runs before the first scene loads and writes the digital eyewear settings into the shared
 * configuration. InitVuforia runs after the scene loads and starts Vuforia only when delayed
 * initialization is off. Because the settings are written first, Vuforia always starts with them
 * in place.
 */
using System.Security;
using UnityEngine;

/// <summary>
/// This class handles the initialization of Vuforia
/// </summary>
namespace Vuforia
{
    internal static class VuforiaRuntimeInitialization
    {
        /// <summary>
        /// Forces video see-through eyewear with no distortion rendering and a custom viewer,
        /// overriding whatever the configuration held.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void InitPlatform()
        {
            VuforiaAbstractConfiguration.Instance.DigitalEyewear.DistortionRenderingMode =
                DistortionRenderingMode.None;
            VuforiaAbstractConfiguration.Instance.DigitalEyewear.EyewearType =
                DigitalEyewearARController.EyewearType.VideoSeeThrough;
            VuforiaAbstractConfiguration.Instance.DigitalEyewear.UseCustomViewer = true;
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        static void InitVuforia()
        {
            if (!VuforiaAbstractConfiguration.Instance.Vuforia.DelayedInitialization)
                VuforiaRuntime.Instance.InitVuforia();
        }

        private static IUnityPlayer CreateUnityPlayer()
        {
            IUnityPlayer player = new NullUnityPlayer ();
            if (Application.platform == RuntimePlatform.Android)
                player = new AndroidUnityPlayer();
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                player = new IOSUnityPlayer();
            else if (VuforiaRuntimeUtilities.IsPlayMode())
                player = new PlayModeUnityPlayer();
            else if (VuforiaRuntimeUtilities.IsWSARuntime())
                player = new WSAUnityPlayer();
            return player;
        }
    }
}
