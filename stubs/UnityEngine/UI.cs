// Stand-in for Unity's uGUI (UnityEngine.UI, UnityEngine.Events, Input's mouse position) and TextMesh Pro (TMPro):
// each frame prints the open controls and texts, and its input line (click NAME, set NAME VALUE) uses the control it names.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Input
    {
        /// <summary>
        /// Set to the last used control's localPosition when the input line names it, rather than
        /// the pointer's screen pixel position Unity reports.
        /// </summary>
        public static Vector3 mousePosition { get; internal set; }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> calls = new List<Action>();

        public void AddListener(Action call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            calls.ToList().ForEach(call => call());
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> calls = new List<Action<T0>>();

        public void AddListener(Action<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            calls.ToList().ForEach(call => call(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; }
    }

    public class Image : Graphic
    {
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }

        internal override string Shown => $"| {Describe()}{(interactable ? "" : " (locked)")}";

        internal virtual string Describe()
        {
            return name;
        }

        internal virtual void Use(string value)
        {
        }

        internal static void ReadInput(string input)
        {
            string[] words = input.Split(' ', 3);
            if (words[0] != "click" && words[0] != "set") { return; }

            string target = words[0] == "click" ? input.Substring(6) : words[1];
            Selectable selectable = GameObject.all.Where(go => go.name == target)
                .Select(go => go.GetComponent<Selectable>()).FirstOrDefault(s => s && s.interactable);
            if (!selectable) { return; }

            Input.mousePosition = selectable.transform.localPosition;
            selectable.Use(words.Length > 2 ? words[2] : "");
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        internal override string Describe()
        {
            return $"[{name}]";
        }

        internal override void Use(string value)
        {
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        private bool on;

        /// <summary>
        /// Never faded or hidden when isOn changes here, as Unity's Toggle does with its graphic.
        /// </summary>
        public Graphic graphic { get; set; }
        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) { return; }
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        internal override string Describe()
        {
            return $"{name}: [{(isOn ? "x" : " ")}]";
        }

        internal override void Use(string value)
        {
            isOn = !isOn;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";

        internal override string Shown => text.Length > 0 ? "| " + text : null;
    }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public string text { get; set; } = "";
        /// <summary>
        /// Never shown or hidden here, while TextMesh Pro shows the placeholder only while the text
        /// is empty.
        /// </summary>
        public UnityEngine.UI.Graphic placeholder { get; set; }
        public UnityEvent<string> onEndEdit { get; } = new UnityEvent<string>();

        internal override string Describe()
        {
            return $"{name}: {text}";
        }

        internal override void Use(string value)
        {
            text = value;
            onEndEdit.Invoke(value);
        }
    }

    public class TMP_Dropdown : UnityEngine.UI.Selectable
    {
        public class OptionData
        {
            public string text { get; set; }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        private int selected;

        public List<OptionData> options { get; } = new List<OptionData>();
        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        public int value
        {
            get => selected;
            set
            {
                value = Math.Max(0, Math.Min(value, options.Count - 1));
                if (selected == value) { return; }
                selected = value;
                onValueChanged.Invoke(value);
            }
        }

        internal override string Describe()
        {
            return $"{name}: {options.ElementAtOrDefault(value)?.text} ({string.Join(" | ", options.Select(option => option.text))})";
        }

        internal override void Use(string value)
        {
            this.value = options.FindIndex(option => option.text == value);
        }
    }
}
