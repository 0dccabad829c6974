/*
 * Draws a Show and a Hide button for every value of the SpecialScreenID enum and passes each press
 * to the injected special screen service.
 */
using System;
using GarralioZen.Services;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class SpecialScreenWindow : BaseWindow
    {
        #region Zenject

        [Inject]
        private ISpecialScreenService specialScreens;

        #endregion

        protected override Vector2 WindowSize()
        {
            return new Vector2(300f, 400f);
        }

        protected override void PrintWindow()
        {
            // Rows come from the enum itself, so each SpecialScreenID value gets its own pair of
            // buttons.
            foreach (SpecialScreenID specialScreenID in Enum.GetValues(typeof(SpecialScreenID)))
            {
                GUILayout.BeginHorizontal();

                if (GUILayout.Button($"Show {specialScreenID}"))
                {
                    // Every screen is shown with the same four arguments of 400.
                    specialScreens.ShowScreen(specialScreenID, 400f, 400f, 400f, 400f);
                }

                if (GUILayout.Button($"Hide {specialScreenID}"))
                {
                    specialScreens.HideScreen(specialScreenID);
                }

                GUILayout.EndHorizontal();
            }
        }
    }
}
