/*
 * Shows a read-only debug window with the ignition controller state of the main vehicle. DoStart
 * fetches the controller once from the vehicle's interior components, and each PrintWindow call
 * lists its flags, ignition value and status inside a scroll view, or draws nothing when no
 * controller was found.
 */
using UnityEngine;
using Zenject;
using VehicleDynamics;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class RG31IgnitionDebugWindow : BaseWindow
    {
        #region Zenject

        [Inject]
        private IVehicleService _vehicleService;

        #endregion
        
        #region variables

        Vector2 scroll = Vector2.zero;

        private MilitaryRG31IgnitionControllerComponent _component;
        
        #endregion

        protected override Vector2 WindowSize()
        {
            return new Vector2(250, 400);
        }

        protected override void DoStart()
        {
            // Cached here and not looked up again in PrintWindow, so the window shows the
            // component found at start.
            _component = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<MilitaryRG31IgnitionControllerComponent>();
        }

        protected override void PrintWindow()
        {
            if (ObjectUtil.IsNull(_component)) { return; }
            
            scroll = GUILayout.BeginScrollView(scroll);
            PrintIgnitionParams();
            GUILayout.EndScrollView();
        }

        private void PrintIgnitionParams()
        {
            GUILayout.Label($"HandBrakeEngaged {_component.HandBrakeEngaged:0.00}");
            GUILayout.Label($"NeutralEngaged {_component.NeutralEngaged:0.00}");
            GUILayout.Label($"DashboardEnabled {_component.DashboardEnabled:0.00}");
            GUILayout.Label($"Battery1Enabled {_component.Battery1Enabled:0.00}");
            GUILayout.Label($"Battery2Enabled {_component.Battery2Enabled:0.00}");

            GUILayout.Label($"IgnitionButton {_component.Ignition:0.00}");

            // The status is printed by its ToString name rather than through a format string.
            GUILayout.Label($"IgnitionStatus {_component.Status.ToString()}");
        }
    }
}
