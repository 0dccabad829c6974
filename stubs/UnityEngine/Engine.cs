// Stand-in for the Unity engine: its player loop, screen, displays, render settings, scenes, console and JsonUtility.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static StringBuilder frame = new StringBuilder();

        public static string RunFrame(string input)
        {
            frame = new StringBuilder();
            GUI.ReadInput(input);
            foreach (var behaviour in toStart.ToList())
            {
                toStart.Remove(behaviour);
                started.Add(behaviour);
                Send(behaviour, "Start");
            }
            UI.Selectable.ReadInput(input);
            foreach (var behaviour in Running()) { Send(behaviour, "Update"); }
            foreach (var behaviour in Running()) { Send(behaviour, "OnGUI"); }
            foreach (var obj in toDestroy.ToList()) { End(obj); }
            toDestroy.Clear();
            foreach (string shown in GameObject.AllComponents().Select(c => c.Shown).Where(s => s != null))
            {
                Print(shown);
            }
            return frame.ToString();
        }

        internal static void Print(string line)
        {
            frame.AppendLine(line);
        }

        internal static void End(Object obj)
        {
            if (obj.destroyed) { return; }
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                go.transform.children.ToList().ForEach(child => End(child.gameObject));
                go.components.ToList().ForEach(End);
                GameObject.all.Remove(go);
                return;
            }
            var component = (Component)obj;
            component.gameObject.components.Remove(component);
            if (component is MonoBehaviour behaviour)
            {
                toStart.Remove(behaviour);
                started.Remove(behaviour);
                Send(behaviour, "OnDestroy");
            }
        }

        private static List<MonoBehaviour> Running()
        {
            return GameObject.AllComponents().OfType<MonoBehaviour>().Where(b => started.Contains(b) && b.enabled).ToList();
        }

        private static void Send(MonoBehaviour behaviour, string message)
        {
            for (var type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method == null) { continue; }
                try
                {
                    method.Invoke(behaviour, null);
                }
                catch (TargetInvocationException e)
                {
                    Print($"{e.InnerException.GetType().Name}: {e.InnerException.Message}");
                }
                return;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            PlayerLoop.Print(message.ToString());
        }

        public static void LogError(object message)
        {
            PlayerLoop.Print("Error: " + message);
        }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; } = true;
        public static int width => Display.displays[0].renderingWidth;
        public static int height => Display.displays[0].renderingHeight;
    }

    public class Display
    {
        public static Display[] displays = new Display[0];

        public int renderingWidth { get; private set; }
        public int renderingHeight { get; private set; }

        public Display(int width, int height)
        {
            Activate(width, height, 60);
        }

        /// <summary>
        /// The refresh rate is ignored here and only the rendering size is stored, while Unity
        /// passes the rate to the display it activates.
        /// </summary>
        public void Activate(int width, int height, int refreshRate)
        {
            renderingWidth = width;
            renderingHeight = height;
        }
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static float fogDensity { get; set; } = 0.01f;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogStartDistance { get; set; } = 0f;
        public static float fogEndDistance { get; set; } = 300f;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Unlike Unity's JsonUtility, which writes only public fields and [SerializeField] private
        /// fields, this System.Text.Json setup also writes public properties and skips private
        /// fields, so Rect.yMax needs [JsonIgnore].
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly List<Scene> scenes = new List<Scene>();

        public static int sceneCount => scenes.Count;

        public static Scene GetSceneAt(int index)
        {
            return scenes[index];
        }

        /// <summary>
        /// Unlike Unity, which finishes a load in a later frame and brings in the scene's contents,
        /// this stub only records the name, and in Single mode destroys every GameObject at once,
        /// sending OnDestroy right away.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                GameObject.all.ToList().ForEach(PlayerLoop.End);
                PlayerLoop.toDestroy.Clear();
                scenes.Clear();
            }
            scenes.Add(new Scene { name = sceneName });
        }
    }
}
