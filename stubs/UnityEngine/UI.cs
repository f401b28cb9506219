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

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls)
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components (the game's scripts import its namespace).</summary>
    public partial class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    /// <summary>Something drawn on the UI; only its colour is kept.</summary>
    public partial class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    /// <summary>A label; the start prints the text of the active ones.</summary>
    public partial class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public partial class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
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

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
    }

    public partial class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public float horizontalNormalizedPosition { get; set; }
    }
}
