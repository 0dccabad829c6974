/*
 * Reads six input actions each frame and keeps an ignition state: power comes from both batteries
 * and the dashboard, and starting needs the ignition button with handbrake and neutral engaged.
 * The state persists between frames, so Started lasts until power is lost.
 */
using GarralioZen.Services;
using StatesLibrary.ImplementationAchlys;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class MilitaryRG31IgnitionControllerComponent : MonoBehaviour
    {
        public enum IgnitionStatus { Off, Ready, Started }

        #region Zenject
        [Inject]
        private IInputService inputService;
        #endregion

        #region Public Properties
        public float HandBrakeEngaged { get; private set; }
        public float NeutralEngaged { get; private set; }
        public float DashboardEnabled { get; private set; }
        public float Battery1Enabled { get; private set; }
        public float Battery2Enabled { get; private set; }
        public float Ignition { get; private set; }
        public IgnitionStatus Status { get; private set; }
        #endregion

        #region Unity methods

        private void Update()
        {
            HandBrakeEngaged = inputService.GetAxis(RewiredActions.HandBrake);
            NeutralEngaged = inputService.GetAxis(RewiredActions.Neutral);
            DashboardEnabled = inputService.GetAxis(RewiredActions.Dashboard);
            Battery1Enabled = inputService.GetAxis(RewiredActions.Battery1);
            Battery2Enabled = inputService.GetAxis(RewiredActions.Battery2);
            // The button becomes 0 or 1 so it compares like the axes.
            Ignition = inputService.GetButton(RewiredActions.Ignition) ? 1f : 0f;

            // Any power input below 0.5 forces Off, even from Started; exactly 0.5 counts as on.
            if (Battery1Enabled < 0.5f || Battery2Enabled < 0.5f || DashboardEnabled < 0.5f)
            {
                Status = IgnitionStatus.Off;
            }
            else if (Status == IgnitionStatus.Off)
            {
                // Only Off moves to Ready, so Started is not reset while power stays on.
                Status = IgnitionStatus.Ready;
            }

            // Can follow the Ready step in the same frame: with power, ignition, handbrake and
            // neutral all at 1, Off becomes Started in one Update. Here a value of exactly 0.5 is
            // not enough.
            if (Status == IgnitionStatus.Ready && Ignition > 0.5f && HandBrakeEngaged > 0.5f && NeutralEngaged > 0.5f)
            {
                Status = IgnitionStatus.Started;
            }
        }

        #endregion
    }
}
