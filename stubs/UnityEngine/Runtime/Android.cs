// Part of the engine stand-in: AndroidJavaObject/Class/Proxy; off Android, as in Unity's editor, the Java bridge throws.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw NotOnAndroid(); }
        protected AndroidJavaObject() { }
        internal static Exception NotOnAndroid() => new Exception("AndroidJavaObject only works on Android");
        public void Call(string methodName, params object[] args) { throw NotOnAndroid(); }
        public T Call<T>(string methodName, params object[] args) { throw NotOnAndroid(); }
        public T CallStatic<T>(string methodName, params object[] args) { throw NotOnAndroid(); }
        public T GetStatic<T>(string fieldName) { throw NotOnAndroid(); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { throw NotOnAndroid(); }
    }

    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = new AndroidJavaClass(javaInterface); }
    }
}
