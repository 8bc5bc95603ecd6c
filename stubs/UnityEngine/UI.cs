// Stand-in for Unity's UI, events and TextMeshPro: only the members this project's scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<(Delegate call, object[] arguments)> calls = new List<(Delegate, object[])>();

        /// <summary>
        /// Listeners added through UnityEventTools are cleared too here; Unity's RemoveAllListeners
        /// removes only those added at runtime.
        /// </summary>
        public void RemoveAllListeners() => calls.Clear();

        protected void Fire(params object[] values)
        {
            foreach (var (call, arguments) in calls.ToList()) call.DynamicInvoke(arguments ?? values);
        }

        // A copy whose listeners on objects of a cloned hierarchy call the clones.
        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            // Every listener is copied here; Unity's Instantiate copies only the persistent ones,
            // not those added with AddListener.
            foreach (var (call, arguments) in calls)
                copy.calls.Add((call.Target is Object o && map.TryGetValue(o, out var target)
                    ? Delegate.CreateDelegate(call.GetType(), target, call.Method) : call, arguments));
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add((call, null));
        public void Invoke() => Fire();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add((call, null));
        public void Invoke(T0 arg0) => Fire(arg0);
    }
}

namespace UnityEditor.Events
{
    // The editor's way to give a scene's event a call with a fixed argument, as the inspector does.
    public static class UnityEventTools
    {
        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
            => unityEvent.calls.Add((call, new object[] { argument }));
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        internal override string Describe() => string.Format(CultureInfo.InvariantCulture, "image fill {0:0.##} alpha {1:0.##}", fillAmount, color.a);
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
        internal override string Describe() => interactable ? "[button]" : "[button, not interactable]";
    }

    public class Toggle : Selectable
    {
        [SerializeField] bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set { if (on != value) { on = value; onValueChanged.Invoke(value); } }
        }

        public void SetIsOnWithoutNotify(bool value) => on = value;
        internal override string Describe() => on ? "[x]" : "[ ]";
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        public float spacing;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        string[] Lines => text.Split('\n');
        // Worked out from the text: 10 units a character of the longest line, 20 a line.
        public float preferredWidth => Lines.Max(l => l.Length) * 10;
        public float preferredHeight => Lines.Length * 20;
        internal override string Describe() => "\"" + text.Replace("\n", "\\n") + "\"" + (color.a < 0.99f ? string.Format(CultureInfo.InvariantCulture, " (alpha {0:0.##})", color.a) : "");
    }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        internal override string Describe() => "[input \"" + text + "\"]";
    }
}
