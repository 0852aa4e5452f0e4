using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
namespace ARGun
{
    public class ErrorDisplay : MonoBehaviour
    {
        string myLog;
        public bool Log;

        private Vector2 scrollViewVector = Vector2.zero;

        void OnEnable()
        {
            Application.RegisterLogCallback(HandleLog);
        }

        void OnDisable()
        {
            Application.RegisterLogCallback(null);
        }

        void HandleLog(string logString, string stackTrace, LogType type)
        {
            myLog = myLog + logString + "\n";
        }

        void OnGUI()
        {
            if (!this.Log) { return; }

            scrollViewVector = GUILayout.BeginScrollView(scrollViewVector);
            GUILayout.Label(myLog);
            GUILayout.EndScrollView();
        }
    }
}
#if UNITY_EDITOR
[CustomEditor(typeof(ARGun.ErrorDisplay))]
[CanEditMultipleObjects]
public class RightBtnCustomEditor : Editor
{
    public SerializedProperty Log;
    void OnEnable()
    {
        Log = serializedObject.FindProperty("Log");
    }

    public override void OnInspectorGUI()
    {
        serializedObject.Update();
        DrawPropertiesExcluding(serializedObject, new string[] { "Log" });

        if(Log.boolValue)  EditorGUI.BeginDisabledGroup(true);
        EditorGUILayout.PropertyField(Log);
        if(Log.boolValue) EditorGUI.EndDisabledGroup();
        serializedObject.ApplyModifiedProperties();
    }
}
#endif
