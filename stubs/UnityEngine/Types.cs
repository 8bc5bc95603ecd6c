// Stand-in for the Unity engine: math types, time, input, PlayerPrefs, scenes and the other small engine classes
// that this project's scripts call, written from their callers and Unity's documentation.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using N = System.Numerics;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator /(Vector2 v, float d) => new Vector2(v.x / d, v.y / d);
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        internal N.Vector3 N => new N.Vector3(x, y, z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        /// <summary>
        /// Whole numbers print without decimals here, as (1, 2, 3); Unity's Vector3 prints a fixed
        /// count of decimals.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
    }

    [Serializable]
    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        /// <summary>
        /// Unity's Color prints as RGBA(...) with a fixed count of decimals, not in this form.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "rgba({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
    }

    public struct Quaternion
    {
        internal N.Quaternion q;
        internal Quaternion(N.Quaternion q) { this.q = q; }

        // Unity's order: z, then x, then y.
        internal static Quaternion Euler(Vector3 e) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(Rad(e.y), Rad(e.x), Rad(e.z)));
        static float Rad(float degrees) => degrees * MathF.PI / 180;
        static float Deg(double radians) => (float)((radians * 180 / Math.PI % 360 + 360) % 360);

        public Vector3 eulerAngles
        {
            get
            {
                var (x, y, z, w) = (q.X, q.Y, q.Z, q.W);
                return new Vector3(Deg(Math.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1))),
                    Deg(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
                    Deg(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
            }
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Round(float f) => MathF.Round(f);
        public static float Ceil(float f) => MathF.Ceiling(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0f, 1f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// The maximum is never returned here, as NextDouble stays below 1, while Unity's float
        /// Range can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, LeftControl, LeftAlt, Space, Return, Escape,
    }

    // Set by the host for each frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static bool mouseHeld, mouseDown;
        internal static Vector2 mouseDelta;
        public static Vector2 mouseScrollDelta { get; internal set; }
        public static Vector3 mousePosition { get; internal set; }

        static KeyCode Named(string name) => Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        /// <summary>
        /// A name that is not a KeyCode member, such as Unity's "left shift", gives false here;
        /// Unity throws for a key name it does not know.
        /// </summary>
        public static bool GetKey(string name) => GetKey(Named(name));
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(string name) => GetKeyDown(Named(name));
        /// <summary>
        /// Only button 0 is reported; the right and middle buttons read false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        static float Pair(KeyCode plus, KeyCode plusToo, KeyCode minus, KeyCode minusToo)
            => (GetKey(plus) || GetKey(plusToo) ? 1 : 0) - (GetKey(minus) || GetKey(minusToo) ? 1 : 0);

        /// <summary>
        /// Horizontal and Vertical jump straight to -1, 0 or 1 here, as GetAxisRaw does in Unity,
        /// where GetAxis eases toward them; an unknown axis gives 0 here, where Unity throws.
        /// </summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => Pair(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A),
            "Vertical" => Pair(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S),
            "Mouse X" => mouseDelta.x,
            "Mouse Y" => mouseDelta.y,
            _ => 0,
        };
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static void Quit() => Host.QuitRequested = true;
    }

    // Kept in one JSON file: $PLAYERPREFS, or .playerprefs.json in the user's home folder; read at first use.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs.json");
        static Store S => store ??= File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();

        // Drops what is held in memory, so the file is read again at the next use, as after a restart.
        public static void Reload() => store = null;

        public static void SetInt(string key, int value) => S.ints[key] = value;
        public static void SetFloat(string key, float value) => S.floats[key] = value;
        public static void SetString(string key, string value) => S.strings[key] = value;
        public static int GetInt(string key) => S.ints.TryGetValue(key, out var v) ? v : 0;
        public static float GetFloat(string key) => S.floats.TryGetValue(key, out var v) ? v : 0;
        public static string GetString(string key) => S.strings.TryGetValue(key, out var v) ? v : "";
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void DeleteAll() => store = new Store();
        /// <summary>
        /// Nothing is written until Save is called; Unity also writes the prefs when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(S));
    }

    public class AsyncOperation
    {
        internal string scene;
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { } // editor drawing only
    }

    public class GUILayout { }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }
}

namespace UnityEngine.SceneManagement
{
    // The switch happens at the end of the frame; an async one waits while allowSceneActivation is false.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.pending = new AsyncOperation { scene = sceneName };
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : MonoBehaviour { }
}
