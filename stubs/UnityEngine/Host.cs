// Stand-in for the Unity engine: the frame loop, messages, invokes and scene switches, and the small host API
// (not Unity's) through which a program plays the engine's part: register and load scenes, step frames,
// click, hover, type, hold keys, move the mouse, find an object by path and print a scene as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace UnityEngine
{
    public static class Host
    {
        internal class Call { public MonoBehaviour target; public string method; public double time; public float rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Call> calls = new List<Call>();
        internal static AsyncOperation pending;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static double clock;

        public const float FrameTime = 0.05f;
        public static string Scene { get; private set; }
        public static bool QuitRequested { get; internal set; }

        internal static bool Live(GameObject g) => !building && g.InScene;

        public static void Register(string name, Action build) => scenes[name] = build;

        // Switches to the scene at once: the old scene's objects are destroyed, the new one is built, then woken.
        public static void Load(string name)
        {
            pending = null;
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Kill(g);
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            Scene = name;
            foreach (var g in objects.Where(g => g.transform.parent == null && g.InScene).ToList()) Wake(g);
        }

        // Marks a built object as a prefab: it is never found, never gets messages and only serves Instantiate.
        public static GameObject Prefab(GameObject g)
        {
            g.prefab = true;
            return g;
        }

        internal static List<GameObject> Tree(GameObject g)
        {
            var list = new List<GameObject> { g };
            foreach (var child in g.transform.children.Where(c => c.gameObject.activeSelf)) list.AddRange(Tree(child.gameObject));
            return list;
        }

        internal static void Wake(GameObject root)
        {
            foreach (var g in Tree(root))
                foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                    if (g.activeInHierarchy) Enable(m);
        }

        internal static void Enable(MonoBehaviour m)
        {
            if (!m.awoken) { m.awoken = true; Send(m, "Awake"); }
            if (!m.enabledState && !m.destroyed && m.gameObject.activeInHierarchy) { m.enabledState = true; Send(m, "OnEnable"); }
        }

        internal static void Disable(MonoBehaviour m)
        {
            if (m.enabledState) { m.enabledState = false; Send(m, "OnDisable"); }
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
            foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
            {
                Disable(m);
                if (m.awoken) Send(m, "OnDestroy");
            }
            foreach (Object o in g.components.Append<Object>(g)) { o.destroyed = true; Object.live.Remove(o.id); }
            calls.RemoveAll(c => c.target.destroyed);
            objects.Remove(g);
            g.transform.SetParent(null);
        }

        internal static void AddCall(MonoBehaviour target, string method, float time, float rate)
            => calls.Add(new Call { target = target, method = method, time = clock + time, rate = rate });

        internal static void Send(object target, string name)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }
            if (method != null) Try(() => method.Invoke(target, null));
        }

        // An exception is printed like Unity's console error and the frame goes on.
        internal static void Try(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        // One frame: Start for new behaviours, Update for the active ones, due invokes, then destroys and a scene switch.
        public static void Frame(float deltaTime = FrameTime)
        {
            clock += deltaTime;
            Time.time = (float)clock;
            Time.deltaTime = deltaTime;
            var behaviours = Behaviours();
            StartPending(behaviours);
            foreach (var m in behaviours)
                if (m.enabledState && m.started && !m.destroyed) Send(m, "Update");
            Call due;
            while ((due = calls.Where(c => c.time <= clock + 1e-6).OrderBy(c => c.time).FirstOrDefault()) != null)
            {
                if (due.rate > 0) due.time += due.rate; else calls.Remove(due);
                Send(due.target, due.method);
            }
            while (doomed.Count > 0)
            {
                var list = doomed.ToList();
                doomed.Clear();
                list.ForEach(Kill);
            }
            if (pending != null && pending.allowSceneActivation) Load(pending.scene);
            Input.down.Clear();
            Input.mouseDown = false;
            Input.mouseDelta = default;
            Input.mouseScrollDelta = default;
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(g => g.InScene).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        // Start comes before the frame's input too, as Unity's event system dispatches input in Update.
        static void StartPending(List<MonoBehaviour> behaviours = null)
        {
            foreach (var m in behaviours ?? Behaviours())
                if (m.enabledState && !m.started && !m.destroyed) { m.started = true; Send(m, "Start"); }
        }

        public static void Wait(float seconds)
        {
            for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i < n; i++) Frame();
        }

        // A Button's onClick when active and interactable, a Toggle flips, a world object gets OnMouseDown, a frame, OnMouseUp.
        public static void Click(GameObject g)
        {
            StartPending();
            if (!g.activeInHierarchy) return;
            if (g.TryGetComponent(out Button button)) { if (button.interactable) Try(button.onClick.Invoke); }
            else if (g.TryGetComponent(out Toggle toggle)) { if (toggle.interactable) Try(() => toggle.isOn = !toggle.isOn); }
            else
            {
                foreach (var m in g.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnMouseDown");
                Frame();
                foreach (var m in g.components.OfType<MonoBehaviour>().ToList()) Send(m, "OnMouseUp");
            }
            Frame();
        }

        public static void Hover(GameObject g)
        {
            StartPending();
            foreach (var h in g.components.OfType<IPointerEnterHandler>().ToList()) Try(() => h.OnPointerEnter(new PointerEventData()));
            Frame();
        }

        public static void Leave(GameObject g)
        {
            StartPending();
            foreach (var h in g.components.OfType<IPointerExitHandler>().ToList()) Try(() => h.OnPointerExit(new PointerEventData()));
            Frame();
        }

        // Types the text into the field and ends the edit.
        public static void Type(GameObject g, string text)
        {
            StartPending();
            if (!g.activeInHierarchy || !g.TryGetComponent(out TMP_InputField field)) return;
            field.text = text;
            Try(() => field.onEndEdit.Invoke(text));
            Frame();
        }

        // Holds the keys for one frame, or for the given seconds.
        public static void Keys(IEnumerable<KeyCode> keys, float seconds = 0)
        {
            Input.held.UnionWith(keys);
            Input.down.UnionWith(keys);
            Wait(seconds);
            Input.held.Clear();
        }

        // Mouse button 0 goes down, the mouse moves by (dx, dy) with it held, then the button is let go.
        public static void Drag(float dx, float dy)
        {
            Input.mouseHeld = Input.mouseDown = true;
            Frame();
            Input.mouseDelta = new Vector2(dx, dy);
            Input.mousePosition += new Vector3(dx, dy, 0);
            Frame();
            Input.mouseHeld = false;
            Frame();
        }

        public static void Scroll(float dy)
        {
            Input.mouseScrollDelta = new Vector2(0, dy);
            Frame();
        }

        // Names from a scene root joined by '/', a number standing for a child index; inactive objects too.
        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            var g = objects.FirstOrDefault(o => o.transform.parent == null && o.InScene && o.name == parts[0]);
            foreach (var part in parts.Skip(1))
            {
                if (g == null) return null;
                var children = g.transform.children;
                g = int.TryParse(part, out var i) ? (i >= 0 && i < children.Count ? children[i].gameObject : null)
                    : children.FirstOrDefault(c => c.name == part)?.gameObject;
            }
            return g;
        }

        // The active objects under root (the whole scene when null), one line an object: its path and what its components show.
        public static string Show(GameObject root = null)
        {
            var text = new StringBuilder();
            foreach (var g in root != null ? new[] { root } : objects.Where(o => o.transform.parent == null && o.InScene).ToArray())
                Print(g, text);
            return text.ToString();
        }

        static void Print(GameObject g, StringBuilder text)
        {
            if (!g.activeInHierarchy) return;
            var shown = g.components.Select(c => c.Describe()).Where(d => d != null);
            text.AppendLine(string.Join("  ", shown.Prepend(PathOf(g.transform))));
            foreach (var child in g.transform.children) Print(child.gameObject, text);
        }

        // A child whose name a sibling shares is named by its index, so the printed path can be given back to Find.
        static string PathOf(Transform t)
        {
            if (t.parent == null) return t.name;
            var siblings = t.parent.children;
            var part = siblings.Count(s => s.name == t.name) > 1 ? siblings.IndexOf(t).ToString(CultureInfo.InvariantCulture) : t.name;
            return PathOf(t.parent) + "/" + part;
        }

        // Ends the program as Application.Quit does: PlayerPrefs are written.
        public static void Quit() => PlayerPrefs.Save();
    }
}
