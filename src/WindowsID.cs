using System;
using System.Collections.Generic;
using System.Linq;
using FENVENIA.PerformanceDebugger.Windows;

namespace FENVENIA.PerformanceDebugger.Utils
{
    public static class WindowsID
    {
        public enum Id { RenderSettings, Resolution, Scenes, Save }

        private static readonly Dictionary<Id, Type> windows = new Dictionary<Id, Type>
        {
            { Id.RenderSettings, typeof(RenderSettingsWindow) },
            { Id.Resolution, typeof(ResolutionWindow) },
            { Id.Scenes, typeof(ScenesWindow) },
            { Id.Save, typeof(SaveWindow) },
        };

        public static Id[] AllIds()
        {
            return windows.Keys.ToArray();
        }

        public static Type WindowType(Id id)
        {
            return windows[id];
        }
    }
}
