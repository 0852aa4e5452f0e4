using UnityEngine;

/// <summary>
/// 安卓调用: the Java side of the host app through Unity's AndroidJavaObject.
/// </summary>
public static class AndroidMethod
{
    /// <summary> The current activity of the given player class. </summary>
    public static AndroidJavaObject CreateAndroidObject(string className)
    {
        using (var playerClass = new AndroidJavaClass(className))
        {
            return playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    public static void CallObjectMethod(AndroidJavaObject target, string methodName, params object[] args)
    {
        target.Call(methodName, args);
    }

    public static void CallObjectMethod<T>(ref T result, AndroidJavaObject target, string methodName, params object[] args)
    {
        result = target.Call<T>(methodName, args);
    }
}
