// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass) and for the app's
// Android activity behind it (tasks, ads, leaderboard, share). Each activity method prints what it
// was asked; it answers TaoLu on, no video ad loaded, channel stand-in.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal object target;

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        /// <summary>
        /// Runs the Android side's method of that name; an unknown one throws.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(methodName) ?? throw new MissingMethodException("Android side", methodName);
            return (T)method.Invoke(target, args);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            if (className != "com.unity3d.player.UnityPlayer" || fieldName != "currentActivity")
            {
                throw new MissingFieldException(className, fieldName);
            }
            return (T)new AndroidJavaObject { target = AndroidActivity.current };
        }
    }

    /// <summary>
    /// The stand-in activity. A test may set current to null to make the Android side fail.
    /// </summary>
    public class AndroidActivity
    {
        public static AndroidActivity current = new AndroidActivity();
        static string last;

        /// <summary>
        /// A repeat of the line just printed is not printed again, so a per-frame question prints
        /// once.
        /// </summary>
        static void Print(string line)
        {
            if (line != last)
            {
                Console.WriteLine("Android: " + line);
            }
            last = line;
        }

        public void executeTask(string name, string callback) { Print("executeTask " + name + " " + callback); }
        public void showVersion() { Print("showVersion"); }
        public void onLoadRank() { Print("onLoadRank"); }
        public void onUpdateName(string name) { Print("onUpdateName " + name); }
        public void onUpdateRank(string id, int score) { Print("onUpdateRank " + id + " " + score); }
        public void nativeShare(string text) { Print("nativeShare " + text); }

        public bool isTaoLuEnabled()
        {
            Print("isTaoLuEnabled: True");
            return true;
        }

        public string getChannel()
        {
            Print("getChannel: stand-in");
            return "stand-in";
        }

        public bool checkMicrophone()
        {
            bool found = Microphone.devices.Length > 0;
            Print("checkMicrophone: " + found);
            return found;
        }

        public bool isVideoAdLoaded()
        {
            Print("isVideoAdLoaded: False");
            return false;
        }
    }
}
