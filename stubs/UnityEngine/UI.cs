// Stand-in for the game engine: UI components (UnityEngine.UI), UnityEvent (UnityEngine.Events), the event system.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A list of listeners; Instantiate copies it with listeners on the cloned tree pointed at the clones.</summary>
    public abstract partial class UnityEventBase
    {
        private List<Delegate> _calls = new List<Delegate>();

        protected void AddCall(Delegate call) => _calls.Add(call);
        protected void RemoveCall(Delegate call) => _calls.Remove(call);
        protected Delegate[] Calls => _calls.ToArray();

        public void RemoveAllListeners() => _calls.Clear();

        internal UnityEventBase Copy(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy._calls = _calls.Select(c => Serialization.Remap(c, map)).ToList();
            return copy;
        }
    }

    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);

        public void Invoke()
        {
            foreach (UnityAction call in Calls)
                call();
        }
    }

    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls)
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public partial class UIBehaviour : MonoBehaviour
    {
    }

    public partial class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Something drawn on the UI; only its colour is kept.</summary>
    public partial class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public partial class MaskableGraphic : Graphic
    {
    }

    /// <summary>A label; the start prints the text of the active ones.</summary>
    public partial class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public partial class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        public Type type { get; set; }
    }

    public partial class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    /// <summary>The start's click command runs onClick on an active, interactable button.</summary>
    public partial class Button : Selectable
    {
        public partial class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public partial class Toggle : Selectable
    {
        public partial class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>Setting a new value raises onValueChanged.</summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value)
                    return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public partial class Slider : Selectable
    {
        public partial class SliderEvent : UnityEvent<float>
        {
        }

        private float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;

        /// <summary>Clamped to min..max; a new value raises onValueChanged.</summary>
        public float value
        {
            get => _value;
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (_value == value)
                    return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public partial class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public Vector2 normalizedPosition { get; set; }

        public float horizontalNormalizedPosition
        {
            get => normalizedPosition.x;
            set => normalizedPosition = new Vector2(value, normalizedPosition.y);
        }

        public float verticalNormalizedPosition
        {
            get => normalizedPosition.y;
            set => normalizedPosition = new Vector2(normalizedPosition.x, value);
        }
    }
}
