/*
 * Manages debug windows: a menu window lists every window id with an Open or Close button, opened
 * windows are created through the Zenject container and tracked by id, and their positions can be
 * saved to and restored from a layout JSON file at start. Opening gives only a position; each
 * window sets its own size in its Start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FENVENIA.PerformanceDebugger.Utils;
using FENVENIA.PerformanceDebugger.Windows;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger
{
    public class PerformanceDebuggerManager : MonoBehaviour
    {
        #region Private Fields
        [Inject]
        private DiContainer container;

        public const string LayoutFile = "PerformanceDebuggerLayout.json";

        private Dictionary<WindowsID.Id, BaseWindow> openWindows = new Dictionary<WindowsID.Id, BaseWindow>();
        private Rect menuPosition = new Rect(0, 0, 200, 300);

        [Serializable]
        private class Layout
        {
            public List<LayoutWindow> windows = new List<LayoutWindow>();
        }

        [Serializable]
        private class LayoutWindow
        {
            public WindowsID.Id id;
            public Rect rect;
        }
        #endregion

        #region Unity methods

        private void Start()
        {
            // With no layout file, no windows open at start.
            if (!File.Exists(LayoutFile)) { return; }

            foreach (LayoutWindow window in JsonUtility.FromJson<Layout>(File.ReadAllText(LayoutFile)).windows)
            {
                // Saved sizes are replaced by each window's WindowSize, since BaseWindow.Start
                // keeps only x and y.
                Open(window.id, window.rect);
            }
        }

        private void OnGUI()
        {
            // Fixed GUI id -1; the returned rectangle keeps the menu where it was dragged.
            menuPosition = GUILayout.Window(-1, menuPosition, PrintMenu, "Performance Debugger");
        }

        #endregion

        #region Public methods

        public bool IsOpen(WindowsID.Id id)
        {
            return openWindows.ContainsKey(id);
        }

        public void Save(WindowsID.Id id, string fileName)
        {
            // Throws through the dictionary indexer if the window is not open.
            openWindows[id].DoSave(fileName);
        }

        public void SaveLayout()
        {
            var layout = new Layout();
            layout.windows.AddRange(openWindows.Select(pair => new LayoutWindow { id = pair.Key, rect = pair.Value.windowPosition }));
            File.WriteAllText(LayoutFile, JsonUtility.ToJson(layout));
        }

        #endregion

        #region Private methods

        private void PrintMenu(int windowId)
        {
            foreach (WindowsID.Id id in WindowsID.AllIds())
            {
                if (!GUILayout.Button((IsOpen(id) ? "Close " : "Open ") + id)) { continue; }

                if (IsOpen(id))
                {
                    // Destroying the GameObject triggers BaseWindow.OnDestroy and so DoEnd.
                    Destroy(openWindows[id].gameObject);
                    openWindows.Remove(id);
                }
                else
                {
                    // Staggers new windows to the right of the menu: with width 200 and id value 2
                    // the window starts at (240, 40). The zero size is filled in by the window's
                    // Start.
                    Open(id, new Rect(menuPosition.width + 20 * (int)id, 20 * (int)id, 0, 0));
                }
            }
        }

        private void Open(WindowsID.Id id, Rect rect)
        {
            // Created through the container so the window's injected fields are filled.
            var window = (BaseWindow)container.InstantiateComponent(WindowsID.WindowType(id), new GameObject(id.ToString()));
            window.windowIndex = (int)id;
            window.windowPosition = rect;
            openWindows[id] = window;
        }

        #endregion
    }
}
