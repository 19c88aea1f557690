// Stand-in for the Unity engine (UnityEngine): time, input, screen, application, debug log, PlayerPrefs, JsonUtility, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine.Events;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) => s = seconds; }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, eof;
        internal int ready;
        internal float wake;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }
    public enum ForceMode2D { Force, Impulse }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => EngineHost.MousePosition;
        /// <summary>
        /// Only button 0 is ever reported; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int b) => b == 0 && EngineHost.held;
        public static bool GetMouseButtonDown(int b) => b == 0 && EngineHost.down;
        public static bool GetMouseButtonUp(int b) => b == 0 && EngineHost.up;
        public static bool GetKeyDown(KeyCode k) => EngineHost.keys.Contains(k);
    }

    public static class Screen
    {
        /// <summary>
        /// Settable with fixed defaults; Unity's Screen.width and height are read-only and report
        /// the real window.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Application
    {
        /// <summary>
        /// Settable and false by default; in Unity isEditor is read-only, and isPlaying is false in
        /// edit mode rather than always true.
        /// </summary>
        public static bool isEditor { get; set; }
        public static bool isPlaying => true;
        public static string productName { get; set; } = "Game";
        public static string persistentDataPath => EngineHost.DataPath;
    }

    public static class Debug
    {
        public static void Log(object m) => Console.Error.WriteLine(m);
        public static void LogError(object m) => Console.Error.WriteLine(m);
        public static void LogException(Exception e) => Console.Error.WriteLine(e);
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> d;
        static string F => EngineHost.DataPath == null ? null : Path.Combine(EngineHost.DataPath, "prefs.json");
        static Dictionary<string, object> D
        {
            get
            {
                if (d != null) return d;
                d = new Dictionary<string, object>();
                if (F != null && File.Exists(F))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(F)).RootElement.EnumerateObject())
                        d[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetInt32();
                return d;
            }
        }
        /// <summary>
        /// Every change is written to the prefs file at once; Unity keeps changes in memory until
        /// Save or a normal quit.
        /// </summary>
        static void Set(string k, object v) { D[k] = v; Save(); }
        public static void SetInt(string k, int v) => Set(k, v);
        public static void SetString(string k, string v) => Set(k, v);
        public static int GetInt(string k, int def = 0) => D.TryGetValue(k, out var v) && v is int i ? i : def;
        public static string GetString(string k, string def = "") => D.TryGetValue(k, out var v) && v is string s ? s : def;
        public static bool HasKey(string k) => D.ContainsKey(k);
        public static void DeleteKey(string k) { if (D.Remove(k)) Save(); }
        public static void Save()
        {
            if (F == null) return;
            Directory.CreateDirectory(EngineHost.DataPath);
            File.WriteAllText(F, JsonSerializer.Serialize(D));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions O = new JsonSerializerOptions { TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { Mod } } };
        /// <summary>
        /// Fields holding engine objects are left out; Unity's JsonUtility writes such references
        /// as instance IDs.
        /// </summary>
        static bool Skip(Type t) => typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t);
        static void Mod(JsonTypeInfo ti)
        {
            if (ti.Kind != JsonTypeInfoKind.Object || ti.Type.Namespace?.StartsWith("System") == true) return;
            ti.Properties.Clear();
            ti.CreateObject ??= () => Activator.CreateInstance(ti.Type, true);
            foreach (var f in EngineHost.Fields(ti.Type))
                if (!Skip(f.FieldType))
                {
                    var p = ti.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue; p.Set = f.SetValue;
                    ti.Properties.Add(p);
                }
        }
        public static string ToJson(object o) => ToJson(o, false);
        public static string ToJson(object o, bool pretty) => o == null ? "" : JsonSerializer.Serialize(o, o.GetType(), pretty ? new JsonSerializerOptions(O) { WriteIndented = true } : O);
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, O);
        public static void FromJsonOverwrite(string json, object o)
        {
            if (string.IsNullOrEmpty(json)) return;
            foreach (var p in JsonDocument.Parse(json).RootElement.EnumerateObject())
            {
                var f = EngineHost.Fields(o.GetType()).Find(x => x.Name == p.Name);
                if (f != null && !Skip(f.FieldType)) f.SetValue(o, p.Value.Deserialize(f.FieldType, O));
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}
