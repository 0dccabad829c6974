// Stand-in for the Unity engine's immediate mode GUI (IMGUI), drawn as text: each control prints a line of the frame,
// and the frame's input line (click TEXT[#N], type N TEXT, slide V) presses, types or slides the control it names.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class GUIStyle
    {
    }

    public class GUISkin
    {
        public GUIStyle box { get; } = new GUIStyle();

        /// <summary>
        /// Gives the box style for any name, where Unity's GUISkin looks up the custom style with
        /// that name.
        /// </summary>
        public GUIStyle GetStyle(string styleName)
        {
            return box;
        }
    }

    public class GUILayoutOption
    {
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; } = new GUISkin();
        public static Color color { get; set; }
        public static Color backgroundColor { get; set; }

        internal static string indent = "";
        private static string clickText;
        private static int clickNumber;
        private static int typeNumber;
        private static string typeText;
        private static float? slideValue;
        private static Dictionary<string, int> drawn = new Dictionary<string, int>();
        internal static int textAreas;

        internal static void ReadInput(string input)
        {
            clickText = typeText = null;
            typeNumber = 0;
            slideValue = null;
            drawn.Clear();
            textAreas = 0;
            string[] words = input.Split(' ', 2);
            switch (words[0])
            {
                case "click":
                    clickText = words[1];
                    clickNumber = 1;
                    int hash = clickText.LastIndexOf('#');
                    if (hash > 0 && int.TryParse(clickText.Substring(hash + 1), out int number))
                    {
                        clickNumber = number;
                        clickText = clickText.Substring(0, hash);
                    }
                    break;
                case "type":
                    string[] parts = words[1].Split(' ', 2);
                    typeNumber = int.Parse(parts[0]);
                    typeText = parts.Length > 1 ? parts[1] : "";
                    break;
                case "slide":
                    slideValue = float.Parse(words[1].Replace(',', '.'), CultureInfo.InvariantCulture);
                    break;
            }
        }

        internal static void Print(string line)
        {
            PlayerLoop.Print(indent + line);
        }

        internal static bool Pressed(string text)
        {
            drawn[text] = drawn.GetValueOrDefault(text) + 1;
            return text == clickText && drawn[text] == clickNumber;
        }

        internal static string Typed(string text)
        {
            textAreas++;
            return textAreas == typeNumber ? typeText : text;
        }

        internal static float Slid(float value, float leftValue, float rightValue)
        {
            return slideValue.HasValue ? Math.Clamp(slideValue.Value, leftValue, rightValue) : value;
        }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                if (Pressed(texts[i])) { selected = i; }
            }
            for (int i = 0; i < texts.Length; i++)
            {
                Print((i == selected ? "(*) " : "( ) ") + texts[i]);
            }
            return selected;
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Gives back screenRect unchanged, while Unity's GUILayout.Window returns the rect after
        /// layout and any dragging.
        /// </summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            GUI.Print($"= {text} =");
            string outer = GUI.indent;
            GUI.indent += "  ";
            try
            {
                func(id);
            }
            finally
            {
                GUI.indent = outer;
            }
            return screenRect;
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.Print(text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            GUI.Print($"[{text}]");
            return GUI.Pressed(text);
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            if (GUI.Pressed(text)) { value = !value; }
            GUI.Print($"[{(value ? "x" : " ")}] {text}");
            return value;
        }

        public static string TextArea(string text, params GUILayoutOption[] options)
        {
            text = GUI.Typed(text);
            GUI.Print($"{{{GUI.textAreas}: {text}}}");
            return text;
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            value = GUI.Slid(value, leftValue, rightValue);
            GUI.Print($"<{value}>");
            return value;
        }

        /// <summary>
        /// The width is dropped, so layout options change nothing here, while Unity sizes controls
        /// by them.
        /// </summary>
        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static void Space(float pixels)
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        /// <summary>
        /// Gives back the position it was passed; Unity returns it moved by the user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void BeginArea(Rect screenRect, string text, GUIStyle style)
        {
            GUI.Print($"- {text} -");
        }

        public static void EndArea()
        {
        }
    }

    public static class GUILayoutUtility
    {
        /// <summary>
        /// Always an empty rect here; Unity gives the rect of the last laid-out control.
        /// </summary>
        public static Rect GetLastRect()
        {
            return new Rect();
        }
    }

    public static class GUIUtility
    {
        private static string copyBuffer;

        /// <summary>
        /// Keeps the text and prints it instead of writing to the operating system's clipboard as
        /// Unity does.
        /// </summary>
        public static string systemCopyBuffer
        {
            get => copyBuffer;
            set
            {
                copyBuffer = value;
                PlayerLoop.Print("clipboard: " + value);
            }
        }
    }
}
