/*
 * Base for debug windows drawn with immediate-mode GUI: Start sets the window's size from the
 * subclass while keeping its assigned position, each OnGUI draws the subclass content and stores
 * the possibly dragged rectangle, and destruction calls DoEnd.
 */
using System.IO;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public abstract class BaseWindow : MonoBehaviour
    {
        #region Public Fields
        public Rect windowPosition;
        public int windowIndex;
        #endregion

        #region Unity methods

        private void Start()
        {
            Vector2 size = WindowSize();
            // Only width and height change; x and y set before Start, for example from a saved
            // layout, are kept.
            windowPosition = new Rect(windowPosition.x, windowPosition.y, size.x, size.y);
            DoStart();
        }

        private void OnGUI()
        {
            windowPosition = GUILayout.Window(windowIndex, windowPosition, id => PrintWindow(), GetType().Name);
            DoOnGUI();
        }

        private void OnDestroy()
        {
            DoEnd();
        }

        #endregion

        #region Window methods

        protected abstract Vector2 WindowSize();

        protected abstract void PrintWindow();

        protected virtual void DoStart()
        {
        }

        protected virtual void DoOnGUI()
        {
        }

        protected virtual void DoEnd()
        {
        }

        public virtual void DoSave(string fileName)
        {
            // Writes only the rectangle; for fileName "a" and a subclass Foo the file is
            // "a_Foo.json".
            File.WriteAllText($"{fileName}_{GetType().Name}.json", JsonUtility.ToJson(windowPosition));
        }

        #endregion
    }
}
