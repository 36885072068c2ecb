// Stand-in for the Unity engine's services to scripts, written from what src/ and the start call: the
// simulated clock, input that the start sets one frame at a time, the screen, PlayerPrefs kept in a file,
// Resources read from the Resources folder beside the build, the console log, Application, and the device's
// Java side, which only prints the calls it gets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static int frameCount;
        public static float deltaTime => 1 / 60f;
        public static float time => frameCount / 60f;
    }

    public enum KeyCode { None, Escape, S }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>What the player does this frame; the start sets it and the engine clears it after the frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static KeyCode keyDown;
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseUp;

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => key == keyDown;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        internal static void Clear()
        {
            touches = new Touch[0];
            keyDown = KeyCode.None;
            mouseDown = mouseUp = false;
        }
    }

    public static class Screen
    {
        public static int width, height, sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>Saved at every change to a JSON file at path, so the values survive a restart of the game.</summary>
    public static class PlayerPrefs
    {
        public static string path = "playerprefs.json";
        static Dictionary<string, object> data;

        static Dictionary<string, object> Data => data ??= File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)).ToDictionary(
                p => p.Key, p => p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString())
            : new Dictionary<string, object>();

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static int GetInt(string key) => Data.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static string GetString(string key) => Data.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        static void Set(string key, object value)
        {
            Data[key] = value;
            File.WriteAllText(path, JsonSerializer.Serialize(data));
        }

        internal static void Reload() => data = null;
    }

    public static class Resources
    {
        /// <summary>One object per file of Resources/folder beside the build, named after the file, in file-name order.</summary>
        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var files = Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
            return files.OrderBy(f => f, StringComparer.Ordinal).Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>The player settings; the start sets them.</summary>
        public static string identifier, companyName, productName;

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quit = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        /// <summary>Writes a blank placeholder picture: nothing is drawn here.</summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
            Console.WriteLine("Screenshot " + filename);
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }

    /// <summary>The device's Java side: prints each call and hands back an object named after it.</summary>
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className) => Print("new", args);

        protected AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args) => Print(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return Result<T>(methodName);
        }

        public void CallStatic(string methodName, params object[] args) => Print(methodName, args);

        public T GetStatic<T>(string fieldName)
        {
            Print(fieldName, null);
            return Result<T>(fieldName);
        }

        public override string ToString() => className;

        void Print(string member, object[] args) =>
            Console.WriteLine($"Android {className}.{member}" + (args == null ? "" : $"({string.Join(", ", args)})"));

        T Result<T>(string member) => (T)(typeof(T) == typeof(string) ? className + "." + member : (object)new AndroidJavaClass(className + "." + member));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
