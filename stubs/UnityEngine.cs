// A plain stand-in of the Unity engine: only the UnityEngine members that src/ uses, and
// GameObject.Find and SendMessage, which the native SDK stand-in uses to reach DSSDKEvents. It is
// not Unity; it behaves as a Unity player does as far as src/ can tell.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxEditor,
        Android
    }

    /// <summary>
    /// The platform the code runs on. It starts off Android, as in the editor; a host sets Android
    /// to run as the Android player.
    /// </summary>
    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxEditor;
    }

    public class Object
    {
        /// <summary>
        /// There are no scenes here, so every object already outlives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Takes a GameObject out of the live objects, so Find no longer returns it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject.live.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();

        private readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public string name { get; set; }

        public GameObject(string name)
        {
            this.name = name;
            live.Add(this);
        }

        /// <summary>
        /// The first live object of that name, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            return live.FirstOrDefault(obj => obj.name == name);
        }

        /// <summary>
        /// Creates T, attaches it and runs its Awake at once.
        /// </summary>
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Invoke(component, "Awake");
            return component;
        }

        /// <summary>
        /// Calls the named method, public or private, on each component, with the one argument.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour component in components.ToList())
            {
                Invoke(component, methodName, value);
            }
        }

        private static void Invoke(MonoBehaviour component, string methodName, params object[] args)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(component, args);
            }
        }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Keys match public field names exactly; a missing key leaves the default.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    /// <summary>
    /// A Java object: here, an object of a class in this project, called by method name and
    /// argument count.
    /// </summary>
    public class AndroidJavaObject
    {
        protected Type type;
        protected object instance;

        internal AndroidJavaObject(object instance)
        {
            this.instance = instance;
            type = instance?.GetType();
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Invoke(methodName, args);
        }

        protected object Invoke(string methodName, object[] args)
        {
            MethodInfo method = type.GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method.Invoke(instance, args);
        }
    }

    /// <summary>
    /// A Java class, found by its full Java name among this project's own types.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject, IDisposable
    {
        public AndroidJavaClass(string className) : base(null)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className, true);
        }

        /// <summary>
        /// Calls a static method and wraps the object it returns.
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(Invoke(methodName, args));
        }

        public void Dispose()
        {
        }
    }
}
