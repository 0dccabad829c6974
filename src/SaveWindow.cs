/*
 * Lets the user choose which debugger windows to save and under what file name, then asks the
 * PerformanceDebuggerManager to save each chosen window or the overall layout. DoStart finds the
 * manager in the scene and checks every window id that is currently open. The Save window's own id
 * is dropped so it never appears as an option.
 */
using System.Collections.Generic;
using System.Linq;
using FENVENIA.PerformanceDebugger.Utils;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class SaveWindow : BaseWindow
    {
        private Dictionary<WindowsID.Id, bool> shouldSave = new Dictionary<WindowsID.Id, bool>();

        private string fileName = "FileName";
        private Vector2 size = new Vector2(250, 220);
        private Vector2 scrollPosition = Vector2.zero;

        private PerformanceDebuggerManager manager;

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            manager = FindObjectOfType<PerformanceDebuggerManager>();

            foreach (var id in WindowsID.AllIds())
            {
                // The initial tick of each box mirrors whether that window is open at start.
                shouldSave[id] = manager.IsOpen(id);
            }

            shouldSave.Remove(WindowsID.Id.Save);
        }

        protected override void PrintWindow()
        {
            GUILayout.BeginHorizontal();
            fileName = GUILayout.TextArea(fileName);
            GUILayout.EndHorizontal();
            
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);

            // Walks a copy of the keys, since the loop assigns entries in the dictionary it is
            // iterating.
            foreach (var id in shouldSave.Keys.ToList())
            {
                GUILayout.BeginHorizontal();
                shouldSave[id] = GUILayout.Toggle(shouldSave[id], id.ToString());
                GUILayout.EndHorizontal();
            }

            GUILayout.EndScrollView();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Save!"))
            {
                Save();
            }

            if (GUILayout.Button("Save Layout"))
            {
                SaveLayout();
            }
            GUILayout.EndHorizontal();
        }

        private void Save()
        {
            foreach (var id in shouldSave.Keys)
            {
                // Every checked id is passed the same fileName.
                if (!shouldSave[id]) { continue; }

                manager.Save(id, fileName);
            }
        }

        private void SaveLayout()
        {
            manager.SaveLayout();
        }
    }
}
