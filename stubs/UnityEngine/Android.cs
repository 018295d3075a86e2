// Stand-in for the Android device behind AndroidJavaClass and AndroidJavaObject. It answers only
// the calls the scripts make: java.lang.System.getenv reads the environment; java.io.File canRead
// and canWrite are true for an existing writable folder; android.os.Environment's storage folders
// and DIRECTORY_PICTURES are folders under persistentDataPath; UnityPlayer.currentActivity's
// getApplicationContext gives an object. Every other call prints itself and returns the default.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        readonly string path;

        /// <summary>
        /// Unity's constructor creates a Java instance of the named class. Here only the class name
        /// is kept, along with the first argument when it is a string.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            path = args.FirstOrDefault() as string;
        }

        protected T Unanswered<T>(string method, object[] args)
        {
            string text = string.Join(", ", args.Select(a => a is Array array ? "[" + string.Join(", ", array.Cast<object>()) + "]" : a ?? "null"));
            Debug.Log($"{className}.{method}({text})");
            return default;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            // java.io.File.canRead is true for a readable plain file too. Here only an existing
            // folder that is not marked read-only answers true. toString returns the constructor's
            // first string argument for any class.
            object answer = (className, methodName) switch
            {
                (_, "toString") => path,
                ("java.io.File", "canRead" or "canWrite") =>
                    Directory.Exists(path) && !new DirectoryInfo(path).Attributes.HasFlag(FileAttributes.ReadOnly),
                (_, "getApplicationContext") => new AndroidJavaObject("android.content.Context"),
                _ => Unanswered<object>(methodName, args),
            };
            return answer is null ? default : (T)answer;
        }

        /// <summary>
        /// Unity's Dispose releases the Java reference. Nothing is held here, so it does nothing.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        static AndroidJavaObject Folder(string name) =>
            new AndroidJavaObject("java.io.File", Path.Combine(Application.persistentDataPath, name));

        public T CallStatic<T>(string methodName, params object[] args)
        {
            object answer = (className, methodName) switch
            {
                ("java.lang.System", "getenv") => Environment.GetEnvironmentVariable((string)args[0]),
                ("android.os.Environment", "getExternalStorageDirectory") => Folder("sdcard"),
                ("android.os.Environment", "getExternalStoragePublicDirectory") => Folder((string)args[0]),
                _ => Unanswered<object>(methodName, args),
            };
            return answer is null ? default : (T)answer;
        }

        public void CallStatic(string methodName, params object[] args) => Unanswered<object>(methodName, args);

        public T GetStatic<T>(string fieldName)
        {
            object answer = (className, fieldName) switch
            {
                ("android.os.Environment", "DIRECTORY_PICTURES") => "Pictures",
                ("com.unity3d.player.UnityPlayer", "currentActivity") => new AndroidJavaObject("android.app.Activity"),
                _ => Unanswered<object>(fieldName, Array.Empty<object>()),
            };
            return answer is null ? default : (T)answer;
        }
    }
}
