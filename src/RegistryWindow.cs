/*
 * Lists by name the GameObjects in three registries of the injected registry service (network,
 * replay and training manager), each in its own boxed section inside one scroll view.
 */
using System.Collections.Generic;
using GarralioZen.Services;
using GarralioZen.Services.Registry;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class RegistryWindow : BaseWindow
    {
        #region Private Fields
        [Inject]
        private IRegistryService registry;

        Vector2 scroll = Vector2.zero;
        #endregion

        #region Unity methods

        protected override Vector2 WindowSize()
        {
            return new Vector2(450, 300);
        }

        protected override void PrintWindow()
        {
            // These lists exist only on the concrete RegistryService, so the injected interface is
            // cast; the as cast yields null if another implementation is bound.
            RegistryService registryService = registry as RegistryService;
            scroll = GUILayout.BeginScrollView(scroll);

            PrintList("Network", registryService.NetworkRegistry);
            PrintList("Replay",  registryService.ReplayRegistry);
            PrintList("Training Manager",  registryService.TrainingManagerRegistry);

            GUILayout.EndScrollView();
        }

        /// <summary>
        /// Draws a titled box with one label row per item; an empty list shows only the title.
        /// </summary>
        private void PrintList(string title, List<GameObject> list)
        {
            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.BeginHorizontal(GUI.skin.box);
            GUILayout.Label(title);
            GUILayout.EndHorizontal();
            foreach (var item in list)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(item.name);
                GUILayout.EndHorizontal();
            }

            GUILayout.EndVertical();
        }
        #endregion
    }
}
