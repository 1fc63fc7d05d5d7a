// Stand-in for the Unity engine: the UI components, sprites, text meshes and events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>A blank placeholder.</summary>
    public class Sprite : Object
    {
    }

    public class TextMesh : Component
    {
        public string text;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> listeners = new List<Action<T0>>();
        public void AddListener(Action<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (Action<T0> a in listeners.ToArray()) a(arg); }
    }

    public class UnityEvent<T0, T1>
    {
        readonly List<Action<T0, T1>> listeners = new List<Action<T0, T1>>();
        public void AddListener(Action<T0, T1> call) => listeners.Add(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (Action<T0, T1> a in listeners.ToArray()) a(arg0, arg1); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        float current;
        /// <summary>
        /// Changing minValue or maxValue leaves the current value as it is, whereas Unity clamps it
        /// again to the new range.
        /// </summary>
        public float minValue, maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>Kept within the range; onValueChanged is raised when the value changes.</summary>
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
