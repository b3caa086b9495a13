// Stand-in for the Unity engine's UI, events and event system. The console is the screen: each
// change of a Text's text is printed as "<object name>: <text>".
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
                call();
        }
    }

    public class UnityEvent<T0>
    {
        [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToList())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set
            {
                if (value == m_Text)
                    return;
                m_Text = value;
                Console.WriteLine(name + ": " + value);
            }
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        // Listeners added by code are not copied by Instantiate, as in Unity.
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        [NonSerialized] public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// These are plain fields here, so changing minValue or maxValue neither re-clamps value
        /// nor raises onValueChanged, as Unity's setters do.
        /// </summary>
        public float minValue, maxValue = 1f;
        [SerializeField] float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value)
                    return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// This is a plain field with no clamping and no event, while Unity's Scrollbar clamps
        /// value to 0..1 and raises onValueChanged.
        /// </summary>
        public float value;
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }

    public class StandaloneInputModule : MonoBehaviour
    {
        public bool forceModuleActive;
    }

    public class PointerEventData
    {
        public Vector2 delta;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
