// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject), which no registry serves.
// The current activity stands in for the ad SDK: each call prints "android: METHOD args", shows no
// ad and grants no reward; the channel comes from the environment variable CHANNEL.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log(string.Join(" ", new object[] { "android:", methodName }.Concat(args)));
        }

        /// <summary>
        /// Answers false to every question and the CHANNEL variable to UChannel.
        /// </summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Call(methodName, args);
            if (methodName == "UChannel")
                return (ReturnType)(object)(Environment.GetEnvironmentVariable("CHANNEL") ?? "");
            return default;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)(object)new AndroidJavaObject(fieldName);
        }

        public override string ToString() => className;

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
