// Stand-in for the Unity engine, which is not rebuilt here: only the members that the scripts in
// src/ use, doing the plain work that the player program needs (logging, paths, a blank
// screenshot placeholder, components on objects).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;

        /// <summary>
        /// Does nothing in this stub, where no scene is ever loaded; Unity keeps the target alive
        /// across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) { Debug.Log(message); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

        public static Matrix4x4 Translate(Vector3 v)
        {
            return new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1, m03 = v.x, m13 = v.y, m23 = v.z };
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        /// <summary>
        /// Translation only, with no rotation or scale, unlike Unity, whose matrix includes both.
        /// </summary>
        public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.Translate(position); } }
    }

    public class Camera : Component
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FBXtoZF3D");
        /// <summary>
        /// Settable here, and the getter creates the folder; in Unity this property is read-only.
        /// </summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// Fixed false here; in Unity it is true when running inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        // No renderer here: the screenshot is a blank 1x1 PNG.
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            Console.WriteLine(condition);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(message + "", Environment.StackTrace, LogType.Log); }
        public static void LogError(object message) { Application.Log(message + "", Environment.StackTrace, LogType.Error); }
        public static void LogException(Exception exception)
        {
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace + "", LogType.Exception);
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint)
        {
            var options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint };
            return System.Text.Json.JsonSerializer.Serialize(obj, obj?.GetType() ?? typeof(object), options);
        }
    }

    public static class Time
    {
        public static float realtimeSinceStartup
        {
            get { return (float)(DateTime.Now - System.Diagnostics.Process.GetCurrentProcess().StartTime).TotalSeconds; }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text = string.Empty; }
    public class InputField : MonoBehaviour { public string text = string.Empty; }
    public class Toggle : MonoBehaviour { public bool isOn = true; }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEvent<T0>
    {
        UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) { calls += call; }
        public void Invoke(T0 arg0) { calls?.Invoke(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
