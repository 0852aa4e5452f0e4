// Part of the engine stand-in: Debug logging to the console, LogType, and Application (paths under one host-set root, log callbacks).
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static readonly object gate = new object();
        [ThreadStatic] static bool inHandler;
        public static bool isDebugBuild => true;

        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// Every overload here drops the context object, while Unity uses it to link the entry to
        /// that object in the editor console.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogFormat(Object context, string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogWarningFormat(Object context, string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogAssertion(object message) => Write(LogType.Assert, message);
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context)
        {
            var st = exception.StackTrace ?? "";
            int cut = st.IndexOf("   at System.Reflection.");
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, (cut > 0 ? st.Substring(0, cut) : st).TrimEnd());
        }
        /// <summary>
        /// Both draw calls do nothing here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }

        static void Write(LogType type, object message, string stack = "")
        {
            string text = message == null ? "Null" : message.ToString();
            lock (gate)
            {
                string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : "Error: ";
                Console.Out.WriteLine(prefix + text + (type == LogType.Exception && stack.Length > 0 ? "\n" + stack : ""));
                if (inHandler) return;
                inHandler = true;
                try { Application.Raise(text, stack, type); } finally { inHandler = false; }
            }
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static LogCallback legacy;
        static string root;

        public static void RegisterLogCallback(LogCallback handler) => legacy = handler;
        internal static void Raise(string condition, string stack, LogType type)
        {
            foreach (var h in new[] { logMessageReceived, legacy })
                if (h != null) foreach (LogCallback d in h.GetInvocationList()) try { d(condition, stack, type); } catch { }
        }

        // Host/stand-in API: every Application path lies under this folder (default: a folder in the system temp dir).
        public static void SetDataRoot(string path)
        {
            root = Path.GetFullPath(path).Replace('\\', '/').TrimEnd('/');
            foreach (var d in new[] { "persistent", "Data/StreamingAssets", "cache" }) Directory.CreateDirectory(root + "/" + d);
        }
        static string Root { get { if (root == null) SetDataRoot(Path.Combine(Path.GetTempPath(), "unity-standin")); return root; } }
        public static string persistentDataPath => Root + "/persistent";
        public static string dataPath => Root + "/Data";
        public static string streamingAssetsPath => Root + "/Data/StreamingAssets";
        public static string temporaryCachePath => Root + "/cache";

        /// <summary>
        /// Fixed values here, while Unity reports the real platform and reports false for isEditor
        /// in a built player.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxEditor;
        public static bool isPlaying => true;
        public static bool isEditor => true;
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; set; } = "1.0";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>
        /// Quit here only sets a flag for the host to read, while Unity closes a built player.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
        /// <summary>
        /// Only logs the address, while Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }
}
