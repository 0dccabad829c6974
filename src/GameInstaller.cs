/*
 * Binds the game services into the Zenject container, each as a single instance built from the
 * scene references set on this installer.
 */
using System.Collections.Generic;
using GarralioZen.Services.Registry;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace GarralioZen.Services
{
    public class GameInstaller : MonoInstaller
    {
        #region Scene references
        public string inputPlayerName;
        public Vehicle mainVehicle;
        public List<Camera> frameRateCameras;
        #endregion

        public override void InstallBindings()
        {
            // One VehicleService is shared, so the rearview service reads cameras from the same
            // vehicle.
            var vehicleService = new VehicleService(mainVehicle);
            // Bound with the id "InputPlayerName", which OnGUIControllerForRewired requests for
            // its injected field.
            Container.BindInstance(inputPlayerName).WithId("InputPlayerName");
            Container.BindInstance<IVehicleService>(vehicleService);
            Container.BindInstance<IRearviewService>(new RearviewService(vehicleService));
            Container.BindInstance<IFrameRateService>(new FrameRateService(frameRateCameras));
            Container.BindInstance<IInputService>(new InputService(inputPlayerName));
            Container.BindInstance<IRegistryService>(new RegistryService());
            Container.BindInstance<ISpecialScreenService>(gameObject.AddComponent<SpecialScreenService>());
        }
    }
}
