/*
 * Appends every Unity log message to one growing string while enabled and, when Log is set, draws
 * that text in a scrollable on-screen label on each GUI pass.
 */
using UnityEngine;

namespace ARGun
{
    public class ErrorDisplay : MonoBehaviour
    {
        string stack;
        public bool Log = false;
        Vector2 scroll;

        internal void OnEnable()
        {
            Application.RegisterLogCallback(HandleLog);
        }

        internal void OnDisable()
        {
            // Passing null removes the handler, so messages stop piling up while the component is
            // disabled.
            Application.RegisterLogCallback(null);
        }

        void HandleLog(string logString, string stackTrace, LogType type)
        {
            // Only the message text is kept; the stack trace and log type are dropped, and the
            // text only grows.
            stack = stack + logString + "\n";
        }

        internal void OnGUI()
        {

            if (Log == false) return;
            scroll = GUILayout.BeginScrollView(scroll);
            GUILayout.Label(stack);
            GUILayout.EndScrollView();
        }
    }
}
