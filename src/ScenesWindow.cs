/*
 * Lists the names of all scenes currently loaded in SceneManager, read again on every draw inside
 * a scroll view.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class ScenesWindow : BaseWindow
    {
        Vector2 scroll = new Vector2(250, 162);
        Vector2 size = new Vector2(250, 200);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
        }

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);

            GUILayout.BeginVertical();
            GUILayout.Label("Scenes loaded:");

            // The count is read on each draw, so scenes loaded or unloaded later show up on the
            // next pass.
            int count = SceneManager.sceneCount;

            for (int i = 0; i < count; i++)
            {
                GUILayout.Label("-> " + SceneManager.GetSceneAt(i).name);
            }

            GUILayout.EndVertical();
            GUILayout.EndScrollView();
        }
    }
}
