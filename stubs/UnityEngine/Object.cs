// Stand-in for the Unity engine: Object, GameObject, Component, Transform, MonoBehaviour and ScriptableObject,
// written from this project's scripts and Unity's documented behaviour, with no engine code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal static readonly Dictionary<int, Object> live = new Dictionary<int, Object>();
        internal readonly int id = ++lastId;
        internal bool destroyed;
        string objectName = "";

        public Object() { live[id] = this; }

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<object, object>();
            // Only a GameObject or a Component can be copied here; Unity's Instantiate also copies
            // other objects, such as a ScriptableObject.
            var source = original is Component c ? c.gameObject : original as GameObject;
            var copy = Serial.CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent);
            if (Host.Live(copy)) Host.Wake(copy);
            return (T)map[original];
        }

        // Acts at the end of the frame, as Unity's does.
        public static void Destroy(Object obj)
        {
            // Anything but a GameObject is left alone in this stub, so destroying a component does
            // nothing, while Unity removes that component from its object.
            if (obj is GameObject g) Host.doomed.Add(g);
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
            => FindObjectsOfType<T>(includeInactive).FirstOrDefault();

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
            => Host.objects.Where(g => g.InScene && (includeInactive || g.activeInHierarchy))
                .SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Make(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            Host.objects.Add(this);
            foreach (var t in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !destroyed && !transform.root.gameObject.prefab;

        internal Component Make(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Serial.FillEmpty(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = Make(type);
            if (c is MonoBehaviour m && Host.Live(this) && activeInHierarchy) Host.Enable(m);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            var tree = Host.Tree(this);
            activeSelf = value;
            if (!parentActive || !Host.Live(this)) return;
            if (value) Host.Wake(this);
            else foreach (var g in tree) foreach (var m in g.components.OfType<MonoBehaviour>().ToList()) Host.Disable(m);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        // What the host's scene print shows of this component.
        internal virtual string Describe() => null;
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        internal N.Quaternion localRotation = N.Quaternion.Identity;

        public Transform parent => parentTransform;
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform newParent)
        {
            // The local position and rotation are kept as they are, so the world position moves
            // with the new parent; Unity's SetParent keeps the world position by default.
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        N.Quaternion WorldRotation => parentTransform == null ? localRotation : parentTransform.WorldRotation * localRotation;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition
                : parentTransform.position + Vector3.From(N.Vector3.Transform(localPosition.N, parentTransform.WorldRotation));
            set => localPosition = parentTransform == null ? value
                : Vector3.From(N.Vector3.Transform((value - parentTransform.position).N, N.Quaternion.Inverse(parentTransform.WorldRotation)));
        }

        public Quaternion rotation
        {
            get => new Quaternion(WorldRotation);
            set => localRotation = parentTransform == null ? value.q : N.Quaternion.Inverse(parentTransform.WorldRotation) * value.q;
        }

        // Turns the forward axis (+Z) toward the point, with the up axis as near worldUp as it can be.
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var forward = N.Vector3.Normalize((worldPosition - position).N);
            var right = N.Vector3.Normalize(N.Vector3.Cross(worldUp.N, forward));
            var up = N.Vector3.Cross(forward, right);
            var m = new N.Matrix4x4(right.X, right.Y, right.Z, 0, up.X, up.Y, up.Z, 0, forward.X, forward.Y, forward.Z, 0, 0, 0, 0, 1);
            rotation = new Quaternion(N.Quaternion.CreateFromRotationMatrix(m));
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers).q;

        internal override string Describe() => this is RectTransform ? null : "pos " + position;
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        /// <summary>
        /// The rect's x and y stay 0 here; in Unity they sit at minus the pivot times the size, so
        /// (-50, -50) for a 100 by 100 rect with the default centred pivot.
        /// </summary>
        internal Rect size = new Rect(0, 0, 100, 100);
        public Rect rect => size;

        public void SetSizeWithCurrentAnchors(Axis axis, float value)
        {
            if (axis == Axis.Horizontal) size.width = value; else size.height = value;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started, enabledState;

        public void Invoke(string methodName, float time) => Host.AddCall(this, methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddCall(this, methodName, time, repeatRate);
        public void CancelInvoke() => Host.calls.RemoveAll(c => c.target == this);
        public void CancelInvoke(string methodName) => Host.calls.RemoveAll(c => c.target == this && c.method == methodName);
        public bool IsInvoking(string methodName) => Host.calls.Any(c => c.target == this && c.method == methodName);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Awake and OnEnable are not called here, while Unity's CreateInstance calls both on
            // the new object.
            var o = (T)Activator.CreateInstance(typeof(T), true);
            Serial.FillEmpty(o);
            return o;
        }
    }

    public class Sprite : Object { }
}
