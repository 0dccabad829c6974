// Stand-in for the Unity engine's cameras and layer names; each frame prints every camera on or off.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;

        internal static void PrintAll()
        {
            foreach (Camera camera in GameObject.all.SelectMany(go => go.components).OfType<Camera>())
            {
                PlayerLoop.Print($"camera {camera.name} {(camera.enabled ? "on" : "off")}");
            }
        }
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
