// Stand-in for the Unity engine, a host not rebuilt: only the members src/Android.cs calls. It reaches
// no Java: each call that would cross is kept in AndroidJavaObject.Crossed ("class.member", arguments).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// Settable only in this stub; Unity's is read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; }
    }

    public class AndroidJavaObject
    {
        public static readonly List<object[]> Crossed = new List<object[]>();

        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            var call = new List<object> { className + "." + methodName };
            call.AddRange(args);
            Crossed.Add(call.ToArray());
        }

        public override string ToString()
        {
            return className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            Call(fieldName);
            // Unity reads the Java field; this stub logs the read and returns an object named
            // class.field.
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public void SetStatic<T>(string fieldName, T value)
        {
            Call(fieldName, value);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (T)(object)new AndroidJavaObject(className);
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }
    }
}
