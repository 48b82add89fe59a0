// Stand-in for the Unity engine's UI (not Unity's code): the widgets keep their state, and the host
// shows it and acts on it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>A tap: runs onClick if the button is active and interactable.</summary>
        public void Click()
        {
            if (interactable && enabled && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        bool on;
        ToggleGroup toggleGroup;

        public ToggleGroup group
        {
            get => toggleGroup;
            set { toggleGroup = value; value.toggles.Add(this); }
        }

        /// <summary>Turning one on turns the others of its group off.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                on = value;
                if (value && toggleGroup != null)
                    foreach (var t in toggleGroup.toggles.Where(t => t != this)) t.on = false;
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
    }
}
