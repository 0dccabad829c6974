/*
 * Debug window for the scene fog, read from and written to Unity's global RenderSettings. A
 * foldout arrow hides or shows the section. When open, it shows whether fog is on, offers buttons
 * to turn it off or on, and shows density, mode and start and end distance read-only. DoStart and
 * DoSave are overridden with empty bodies.
 */
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class RenderSettingsWindow : BaseWindow
    {
        private Vector2 size = new Vector2(300, 210);
        private Vector2 scrollPosition = Vector2.zero;

        /// <summary>
        /// Foldout state; it starts false, so the fog section begins collapsed.
        /// </summary>
        private bool showFogSettings;

        protected override Vector2 WindowSize()
        {
            return size;
        }
        
        protected override void DoStart()
        {
        }

        protected override void PrintWindow()
        {
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);
            PrintFogSettings();
            GUILayout.EndScrollView();
        }

        private void PrintFogSettings()
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button(showFogSettings ? "▼" : "▶", GUILayout.Width(25)))
            {
                showFogSettings = !showFogSettings;
            }
            GUILayout.Label("Fog Settings");
            GUILayout.EndHorizontal();

            // When collapsed, only the header row with the arrow is drawn.
            if (!showFogSettings) { return; }
            
            GUILayout.BeginHorizontal();
            GUILayout.Label($"Fog enabled: {RenderSettings.fog}");
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Disable"))
            {
                // Writes straight to RenderSettings, so the change applies to the active scene and
                // the label above shows it on the next GUI pass.
                RenderSettings.fog = false;
            }

            if (GUILayout.Button("Enable"))
            {
                RenderSettings.fog = true;
            }
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
            // Density, mode and distances are only displayed; this window offers no way to change
            // them.
            GUILayout.Label($"Fog density: {RenderSettings.fogDensity}");
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
            GUILayout.Label($"Fog mode: {RenderSettings.fogMode}");
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
            GUILayout.Label($"Fog start distance: {RenderSettings.fogStartDistance}");
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
            GUILayout.Label($"Fog end distance: {RenderSettings.fogEndDistance}");
            GUILayout.EndHorizontal();
        }

        public override void DoSave(string fileName)
        {
        }
    }
}
