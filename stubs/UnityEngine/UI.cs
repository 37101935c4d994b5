// Stand-in for Unity's UI, event system and events (not the real engine): the widgets hold their
// state; Pointer.Click does what a tap on an object does (event triggers, buttons, toggles).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added by code, and calls wired in a view ("path:Type.Method;…").</summary>
    public class UnityEventBase : ICopyable, IViewValue
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();
        protected List<KeyValuePair<Object, MethodInfo>> persistent = new List<KeyValuePair<Object, MethodInfo>>();

        public void RemoveAllListeners() { listeners.Clear(); }
        protected void Fire(params object[] args)
        {
            foreach (var p in persistent.ToList())
                if (p.Key != null) p.Value.Invoke(p.Key, p.Value.GetParameters().Length == 0 ? null : args.Take(p.Value.GetParameters().Length).ToArray());
            foreach (var d in listeners.ToList()) d.DynamicInvoke(args);
        }
        public void Parse(string value, GameObject root)
        {
            foreach (var call in value.Split(';').Where(s => s.Trim().Length > 0))
            {
                var at = call.Split(':');
                var tm = at[1].Split('.');
                var type = PrefabReader.FindType(tm[0]);
                var target = PrefabReader.Ref(at[0], root, type);
                persistent.Add(new KeyValuePair<Object, MethodInfo>(target, type.GetMethod(tm[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)));
            }
        }
        public object Copy(Func<object, object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = persistent.Select(p => new KeyValuePair<Object, MethodInfo>((Object)remap(p.Key), p.Value)).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { Fire(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0) { Fire(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public GameObject pointerPress;
        public Vector2 position;
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Empty in this stub: a click runs no trigger entries, whereas Unity's EventTrigger runs
        /// the callbacks in its PointerClick entry.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }

    /// <summary>What a tap does: every click handler on the object hears it.</summary>
    public static class Pointer
    {
        /// <summary>The objects a tap can reach, in draw order (hierarchy order, as a canvas sorts).</summary>
        public static List<GameObject> Clickables()
        {
            // A tap reaches an object through a shown graphic of its own or of a child, as a raycast would,
            // unless a shown graphic that covers the screen is drawn after that graphic.
            var drawn = Player.AllObjects().Where(g => g.activeInHierarchy).ToList();
            int top = drawn.FindLastIndex(g => g.GetComponents<UI.Graphic>().Any(x => Shown(x) && CoversScreen(x.transform)));
            var hit = new HashSet<GameObject>(drawn.Skip(Math.Max(top, 0)).Where(g => g.GetComponents<UI.Graphic>().Any(Shown)));
            return drawn.Where(go => go.GetComponents<Component>().Any(c => c is IPointerClickHandler || c is UI.Selectable)
                && go.GetComponentsInChildren<UI.Graphic>().Any(g => hit.Contains(g.gameObject))).ToList();
        }
        static bool Shown(UI.Graphic g) { return g.enabled && g.raycastTarget; }
        static bool CoversScreen(Transform t)
        {
            var rt = t as RectTransform;
            return rt != null && rt.sizeDelta.x >= Screen.width && rt.sizeDelta.y >= Screen.height;
        }
        public static void Click(GameObject go)
        {
            var data = new PointerEventData { pointerPress = go };
            foreach (var c in go.GetComponents<Component>())
            {
                try
                {
                    if (c is Behaviour b && !b.enabled) continue;
                    if (c is IPointerClickHandler h) h.OnPointerClick(data);
                }
                catch (Exception e) { Player.LogException(e is TargetInvocationException t ? t.InnerException : e); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData) { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                // Toggles under one parent act as a group: one is on at a time.
                if (on && transform.parent != null)
                    foreach (Transform s in transform.parent)
                        if (s != transform && s.GetComponent<Toggle>() != null) s.GetComponent<Toggle>().isOn = false;
                onValueChanged.Invoke(on);
            }
        }
        /// <summary>
        /// Here a tap only turns the toggle on and turns off the other toggles under the same
        /// parent. In Unity a tap flips the toggle, and only a ToggleGroup keeps toggles exclusive.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (interactable && isActiveAndEnabled) isOn = true; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0, maxValue = 1;
        float v;
        public float value
        {
            get { return v; }
            set { float n = Math.Max(minValue, Math.Min(maxValue, value)); if (n != v) { v = n; onValueChanged.Invoke(v); } }
        }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// A plain field in this stub: setting it neither clamps to 0–1 nor raises an event, unlike
        /// Unity's Scrollbar.value.
        /// </summary>
        public float value;
        public float size = 0.2f;
    }
}
