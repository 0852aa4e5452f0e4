// Part of the engine stand-in: UnityEngine.Input (state set by the host: keys, mouse, touches, gyro, axes), Touch, Gyroscope and Screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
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
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];

        static Input() { Engine.LateFrame += () => { down.Clear(); up.Clear(); }; }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? held.Add(key) : held.Remove(key)) (pressed ? down : up).Add(key);
        }
        public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);
        public static void SetMousePosition(Vector3 position) => mousePosition = position;
        public static void SetTouches(params Touch[] touches) => touchList = touches ?? new Touch[0];
        public static void SetGyro(Quaternion attitude, Vector3 rotationRate) { gyro.attitude = attitude; gyro.rotationRate = rotationRate; }
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); axes.Clear();
            touchList = new Touch[0]; mousePosition = Vector3.zero; gyro = new Gyroscope();
        }

        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool anyKey => held.Count > 0 || down.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static Touch GetTouch(int index) => touchList[index];
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static float dpi => 96f;
    }
}
