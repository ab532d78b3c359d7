// Stand-in for the engine's Android bridge; the device is not rebuilt here. It keeps what the game
// puts into the Java objects it makes, answers File.exists from the real file, and prints the
// share chooser that the activity would open.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        string className;
        object[] args;
        string action;
        string type;
        Dictionary<string, object> extras = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            Call<AndroidJavaObject>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "setAction": action = (string)args[0]; break;
                case "setType": type = (string)args[0]; break;
                case "putExtra": extras[(string)args[0]] = args[1]; break;
                // This stub checks the host's file system at the path given to the constructor,
                // not a device's.
                case "exists": return (T)(object)File.Exists((string)this.args[0]);
                // In this stub startActivity only prints the chooser, while Android would open it.
                case "startActivity": ((AndroidJavaObject)args[0]).PrintChooser(); break;
                // Any method not listed throws in this stub, while Unity passes the call through
                // to Java.
                default: throw new NotSupportedException(className + "." + methodName);
            }
            return (T)(object)this;
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "fromFile":
                    return (T)(object)new AndroidJavaObject("android.net.Uri", "file://" + ((AndroidJavaObject)args[0]).args[0]);
                case "createChooser":
                    AndroidJavaObject chooser = new AndroidJavaObject("android.content.Intent") { action = GetStatic<string>("ACTION_CHOOSER") };
                    chooser.extras[GetStatic<string>("EXTRA_INTENT")] = args[0];
                    chooser.extras[GetStatic<string>("EXTRA_TITLE")] = args[1];
                    return (T)(object)chooser;
                default: throw new NotSupportedException(className + "." + methodName);
            }
        }

        /// <summary>
        /// Intent's ACTION_ and EXTRA_ names as Android defines them, and UnityPlayer's activity.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            string[] parts = fieldName.Split('_', 2);
            return (T)(object)("android.intent." + parts[0].ToLowerInvariant() + "." + parts[1]);
        }

        void PrintChooser()
        {
            AndroidJavaObject intent = (AndroidJavaObject)extras[GetStatic<string>("EXTRA_INTENT")];
            Console.WriteLine("share chooser \"" + extras[GetStatic<string>("EXTRA_TITLE")] + "\": " + intent.action + ", type " + intent.type);
            foreach (KeyValuePair<string, object> extra in intent.extras)
                Console.WriteLine("  " + extra.Key + ": " + extra.Value);
        }

        public override string ToString()
        {
            return className == "android.net.Uri" ? (string)args[0] : className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
