// Stand-in for Unity's UI controls (UnityEngine.UI) and events (UnityEngine.Events): controls keep
// their values, and UnityEvent listeners run when a value changes; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToList())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        public bool interactable { get; set; } = true;
        public Transition transition { get; set; } = Transition.ColorTint;
        public SpriteState spriteState { get; set; }

        /// <summary>The Image on the same GameObject, as the engine wires it.</summary>
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool isOnValue;
        ToggleGroup groupValue;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public ToggleGroup group
        {
            get => groupValue;
            set
            {
                groupValue?.toggles.Remove(this);
                groupValue = value;
                value?.toggles.Add(this);
            }
        }

        public bool isOn
        {
            get => isOnValue;
            set
            {
                if (isOnValue == value)
                {
                    return;
                }
                isOnValue = value;
                if (value && groupValue != null)
                {
                    foreach (Toggle other in groupValue.toggles.Where(t => t != this && t.isOn).ToList())
                    {
                        other.isOn = false;
                    }
                }
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Any float is kept and nothing is raised. Unity's Slider clamps value to its minimum and
        /// maximum (0 and 1 by default) and invokes onValueChanged.
        /// </summary>
        public float value { get; set; }
    }
}
