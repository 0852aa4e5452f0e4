/*
 * Collects every message Unity logs while enabled and, when Log is true, draws the whole text in a
 * scrollable on-screen label.
 */
using UnityEngine;

namespace ARGun
{
    public class ErrorDisplay : MonoBehaviour
    {
        private string CurrentLogMsg = "";
        public bool Log = false;
        void OnEnable()
        {
            Application.RegisterLogCallback(HandleLog);
        }

        void OnDisable()
        {
            Application.RegisterLogCallback(null);
        }

        void HandleLog(string message, string stackTrace, LogType type)
        {
            // Messages are appended without limit; the stack trace and log type are ignored.
            CurrentLogMsg += message + "\n";
        }
        /// <summary>
        /// Kept across OnGUI calls so the scroll position persists between frames.
        /// </summary>
        Vector2 scrollPos = new Vector2();
        void OnGUI()
        {
            if (!Log)
            {
                return;
            }

            scrollPos = GUILayout.BeginScrollView(scrollPos);
            GUILayout.Label(CurrentLogMsg);

            GUILayout.EndScrollView();
        }
    }
}
