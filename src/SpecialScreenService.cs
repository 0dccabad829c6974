/*
 * Keeps screens by id with their rectangles and draws a label for each one inside its area on
 * every GUI pass.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarralioZen.Services
{
    public enum SpecialScreenID { Black, White, Loading }

    public interface ISpecialScreenService
    {
        void ShowScreen(SpecialScreenID id, float x, float y, float width, float height);
        void HideScreen(SpecialScreenID id);
    }

    public class SpecialScreenService : MonoBehaviour, ISpecialScreenService
    {
        private readonly Dictionary<SpecialScreenID, Rect> shownScreens = new Dictionary<SpecialScreenID, Rect>();

        public void ShowScreen(SpecialScreenID id, float x, float y, float width, float height)
        {
            // Showing an id again replaces its rectangle; each id appears at most once.
            shownScreens[id] = new Rect(x, y, width, height);
        }

        public void HideScreen(SpecialScreenID id)
        {
            // Hiding an id that is not shown does nothing.
            shownScreens.Remove(id);
        }

        private void OnGUI()
        {
            foreach (var screen in shownScreens)
            {
                GUILayout.BeginArea(screen.Value);
                GUILayout.Label($"{screen.Key} screen at {screen.Value}");
                GUILayout.EndArea();
            }
        }
    }
}
