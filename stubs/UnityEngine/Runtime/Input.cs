// Part of the engine stand-in: UnityEngine.Input (state set by the host: keys, mouse, touches, gyro), Touch, Gyroscope and Screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope
    {
        public Quaternion attitude { get; internal set; } = Quaternion.identity;
        public bool enabled { get; set; }
        public Vector3 rotationRate { get; internal set; }
    }

    public static class Input
    {
        // A press or release the host reports counts as Down/Up until the end of the next frame (the LateFrame hook).
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static Touch[] touchList = new Touch[0];

        static Input() { Engine.LateFrame += () => { down.Clear(); up.Clear(); }; }

        /// <summary>
        /// SetKey and the other Set calls are not Unity API: the host uses them to feed the input
        /// that Unity reads from devices.
        /// </summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? held.Add(key) : held.Remove(key)) (pressed ? down : up).Add(key);
        }
        public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);
        public static void SetMousePosition(Vector3 position) => mousePosition = position;
        public static void SetTouches(params Touch[] touches) => touchList = touches ?? new Touch[0];
        public static void SetGyro(Quaternion attitude, Vector3 rotationRate = default) { gyro.attitude = attitude; gyro.rotationRate = rotationRate; }

        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static Gyroscope gyro { get; } = new Gyroscope();
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920x1080, whereas Unity reports the current window or screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }
}
