/*
 * Maps each debug window id to the window class that implements it, so callers can list every id
 * and turn one into its Type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENVENIA.PerformanceDebugger.Windows;

namespace FENVENIA.PerformanceDebugger.Utils
{
    public static class WindowsID
    {
        public enum Id { RenderSettings, Resolution, Scenes, Save, RG31Ignition, Rearviews, Registry, RewiredInput, SpecialScreen }

        /// <summary>
        /// Each Id needs an entry here, or WindowType throws for it and AllIds leaves it out.
        /// </summary>
        private static readonly Dictionary<Id, Type> windows = new Dictionary<Id, Type>
        {
            { Id.RenderSettings, typeof(RenderSettingsWindow) },
            { Id.Resolution, typeof(ResolutionWindow) },
            { Id.Scenes, typeof(ScenesWindow) },
            { Id.Save, typeof(SaveWindow) },
            { Id.RG31Ignition, typeof(RG31IgnitionDebugWindow) },
            { Id.Rearviews, typeof(RearviewsWindow) },
            { Id.Registry, typeof(RegistryWindow) },
            { Id.RewiredInput, typeof(RewiredInputDebugWindow) },
            { Id.SpecialScreen, typeof(SpecialScreenWindow) },
        };

        public static Id[] AllIds()
        {
            // The key order is whatever the dictionary enumerates, which .NET does not promise to
            // be the enum's order.
            return windows.Keys.ToArray();
        }

        public static Type WindowType(Id id)
        {
            return windows[id];
        }
    }
}
