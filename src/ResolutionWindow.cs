/*
 * Lets the user edit a width and height for each connected display and a fullscreen flag, then
 * apply them. DoStart records each display's rendering size and the current fullscreen state.
 * PrintWindow edits the entries in the resolutions list, and SetResolution pushes them to the
 * screen and the displays.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class ResolutionWindow : BaseWindow
    {
        Vector2 size = new Vector2(200, 500);

        List<Vector2> resolutions = new List<Vector2>();

        private bool fullScreen;

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            for (int i = 0; i < Display.displays.Length; i++)
            {
                // One entry per display in Display.displays order, so index i here matches display
                // i in SetResolution.
                resolutions.Add(new Vector2(Display.displays[i].renderingWidth, Display.displays[i].renderingHeight));
            }

            fullScreen = Screen.fullScreen;
        }

        protected override void PrintWindow()
        {
            GUILayout.BeginVertical();
            for (int i = 0; i < resolutions.Count; i++)
            {
                // Vector2 is a struct, so edits change this copy and are written back into the
                // list below.
                Vector2 toUpdate = resolutions[i];
                GUILayout.BeginHorizontal(GUI.skin.box);

                GUILayout.Label("Width: ");
                // A value that does not parse as an int, such as a decimal or a blank entry,
                // leaves the stored number unchanged.
                if (int.TryParse(GUILayout.TextArea(toUpdate.x.ToString()), out int width))
                {
                    toUpdate.x = width;
                }

                GUILayout.Label("Height: ");
                if (int.TryParse(GUILayout.TextArea(toUpdate.y.ToString()), out int height))
                {
                    toUpdate.y = height;
                }

                GUILayout.EndHorizontal();

                resolutions[i] = toUpdate;
            }
            
            fullScreen = GUILayout.Toggle(fullScreen, "FullScreen");

            if (GUILayout.Button("Set Resolution"))
            {
                SetResolution();
            }

            GUILayout.EndVertical();
        }

        void SetResolution()
        {
            Screen.fullScreen = fullScreen;
            for (int i = 0; i < Display.displays.Length; i++)
            {
                // Activate receives the edited width and height and a refresh rate of 50.
                Display.displays[i].Activate((int)resolutions[i].x, (int)resolutions[i].y, 50);
            }
        }
    }
}
