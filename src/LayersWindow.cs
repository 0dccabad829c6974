/*
 * Draws a window beside another rectangle with one toggle per named layer, switching that layer in
 * a camera's culling mask; SetCamera must be called before Show.
 */
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class LayersWindow : MonoBehaviour
    {
        private Camera layersCamera;

        public void SetCamera(Camera camera)
        {
            layersCamera = camera;
        }

        public void Show(Rect besideRect, int windowIndex)
        {
            // Placed at the right edge of besideRect, 200 wide and just as tall.
            Rect position = new Rect(besideRect.x + besideRect.width, besideRect.y, 200, besideRect.height);
            GUILayout.Window(windowIndex, position, PrintWindow, "Layers " + layersCamera.name);
        }

        private void PrintWindow(int windowIndex)
        {
            for (int layer = 0; layer < 32; layer++)
            {
                string layerName = LayerMask.LayerToName(layer);
                if (string.IsNullOrEmpty(layerName)) { continue; }

                // Tests the layer's bit: for layer 5 the mask is checked against 32.
                bool visible = (layersCamera.cullingMask & (1 << layer)) != 0;
                if (GUILayout.Toggle(visible, layerName) != visible)
                {
                    // XOR flips just this layer's bit and leaves the others.
                    layersCamera.cullingMask ^= 1 << layer;
                }
            }
        }
    }
}
