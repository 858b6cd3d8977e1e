// Stand-in for the rest of UnityEngine that the game's scripts call: math and colour values, Debug,
// Random, Input, Resources (reading src/Assets/Resources/<path>.asset), yield instructions, Animator,
// audio, Canvas, assets and attributes. Audio is silent and art is blank.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) =>
            new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color blue => new Color(0f, 0f, 1f, 1f);
        public static Color yellow => new Color(1f, 0.92f, 0.016f, 1f);
        public static Color red => new Color(1f, 0f, 0f, 1f);
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Send(string message, string stackTrace, LogType type) => logMessageReceived?.Invoke(message, stackTrace, type);
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Send(message == null ? "Null" : message.ToString(), "", LogType.Log);
        public static void LogError(object message) => Application.Send(message == null ? "Null" : message.ToString(), "", LogType.Error);
        public static void LogException(Exception exception) => Application.Send(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
    }

    public static class Input
    {
        /// <summary>
        /// Here only button 0 can report a press, and only while Engine.mouseButtonDown is set;
        /// Unity reports each button from the real mouse.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseButtonDown;
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class WaitWhile
    {
        internal readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class ScriptableObject : Object { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public static class Resources
    {
        /// <summary>Reads Assets/Resources/<path>.asset beside the program: one `field: value` line a serialized field.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".asset");
            if (!File.Exists(file)) return null;
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.m_Name = Path.GetFileName(path);
            foreach (string line in File.ReadAllLines(file))
            {
                int colon = line.IndexOf(':');
                if (colon < 0) continue;
                FieldInfo field = typeof(T).GetField(line.Substring(0, colon).Trim(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                string value = line.Substring(colon + 1).Trim();
                if (field == null) continue;
                // Only string, int and bool fields are filled, bool from "1"; fields of other
                // types keep their defaults, whereas Unity's Resources.Load deserializes every
                // serialized field of the asset.
                if (field.FieldType == typeof(string)) field.SetValue(asset, value);
                else if (field.FieldType == typeof(int)) field.SetValue(asset, int.Parse(value, CultureInfo.InvariantCulture));
                else if (field.FieldType == typeof(bool)) field.SetValue(asset, value == "1");
            }
            return asset;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
        /// <summary>
        /// A trigger here stays true until set false; in Unity an Animator trigger resets once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Play and PlayOneShot do nothing here, so no sound plays, unlike Unity's AudioSource.
        /// </summary>
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public bool blocksRaycasts = true;
    }
}
