// Stand-in for the Unity engine's UI (UnityEngine.UI), events (UnityEngine.Events) and scene loading (UnityEngine.SceneManagement).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> ls = new List<Delegate>();
        public void RemoveAllListeners() => ls.Clear();
        internal UnityEventBase Clone(Func<Object, Object> map)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var d in ls) e.ls.Add((Delegate)Re(d, map));
            return e;
        }
        static object Re(object v, Func<Object, Object> map)
        {
            if (v is Object o) return map(o);
            if (v is Delegate d && d.Target != null) return Delegate.CreateDelegate(d.GetType(), Re(d.Target, map), d.Method);
            if (v == null || !v.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false)) return v;
            var c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            foreach (var f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) f.SetValue(c, Re(f.GetValue(v), map));
            return c;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction a) => ls.Add(a);
        public void RemoveListener(UnityAction a) => ls.Remove(a);
        public void Invoke() { foreach (UnityAction a in ls.ToArray()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> a) => ls.Add(a);
        public void RemoveListener(UnityAction<T0> a) => ls.Remove(a);
        public void Invoke(T0 v) { foreach (UnityAction<T0> a in ls.ToArray()) a(v); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public static class SceneManager
    {
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) => EngineHost.loads.Add((name, mode));
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color { get; set; } = Color.white; }
    public class Image : Graphic { public Sprite sprite { get; set; } public float fillAmount { get; set; } = 1; }
    public class RawImage : Graphic { public Texture texture { get; set; } }
    public class Text : Graphic { public string text { get; set; } = ""; }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
            selectedColor = new Color(0.96f, 0.96f, 0.96f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f)
        };
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Graphic targetGraphic { get; set; }
        /// <summary>
        /// With no target graphic set, this stub falls back to the Image on the same object. In
        /// Unity, image is only the target graphic cast to Image, so there it gives null.
        /// </summary>
        public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
    }

    public class Button : Selectable { public UnityEvent onClick { get; set; } = new UnityEvent(); }

    public class Toggle : Selectable
    {
        bool v;
        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();
        public ToggleGroup group { get; set; }
        public bool isOn
        {
            get => v;
            set
            {
                // Switching a grouped toggle off is always accepted here. In Unity, a group that
                // does not allow switch-off, which is its default, keeps its last toggle on.
                if (v == value) return;
                v = value;
                if (v && group != null && group.gameObject.activeInHierarchy && gameObject.activeInHierarchy)
                    foreach (var t in Object.FindObjectsOfType<Toggle>())
                        if (t != this && t.group == group) t.isOn = false;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour { }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }
        public Vector2 velocity { get; set; }
        public UnityEvent<Vector2> onValueChanged { get; set; } = new UnityEvent<Vector2>();
    }
}
