// Stand-in for the Unity engine's cameras, renderers and layer names; each frame prints every camera and renderer on or off.

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;

        internal override string Shown => $"camera {name} {(enabled ? "on" : "off")}";
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        internal override string Shown => $"renderer {name} {(enabled ? "on" : "off")} at {transform.localPosition}";
    }

    public class LineRenderer : Renderer
    {
    }

    public class MeshRenderer : Renderer
    {
    }

    public static class LayerMask
    {
        private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static string LayerToName(int layer)
        {
            return layer < builtIn.Length ? builtIn[layer] : "";
        }
    }
}
