using System.Collections.Generic;
using System.Globalization;
using FENVENIA.PerformanceDebugger;
using GarralioZen.Services;
using GarralioZen.Services.Registry;
using Rewired;
using StatesLibrary.ImplementationAchlys;
using UnityEngine;
using UnityEngine.SceneManagement;
using VehicleDynamics;
using Zenject;

public static class Scene
{
    public static void Build()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        SceneManager.LoadScene("Simulator", LoadSceneMode.Single);
        SceneManager.LoadScene("PerformanceDebugger", LoadSceneMode.Additive);
        Display.displays = new[] { new Display(1920, 1080), new Display(1280, 720) };
        ReInput.Initialize(new List<InputAction>
        {
            new InputAction { id = RewiredActions.HandBrake, name = "HandBrake", type = InputActionType.Axis },
            new InputAction { id = RewiredActions.Neutral, name = "Neutral", type = InputActionType.Axis },
            new InputAction { id = RewiredActions.Dashboard, name = "Dashboard", type = InputActionType.Axis },
            new InputAction { id = RewiredActions.Battery1, name = "Battery1", type = InputActionType.Axis },
            new InputAction { id = RewiredActions.Battery2, name = "Battery2", type = InputActionType.Axis },
            new InputAction { id = RewiredActions.Ignition, name = "Ignition", type = InputActionType.Button, categoryId = 1 },
        }, "Player0");

        Camera mainCamera = new GameObject("MainCamera").AddComponent<Camera>();
        Camera minimapCamera = new GameObject("MinimapCamera").AddComponent<Camera>();
        var vehicle = new GameObject("RG31").AddComponent<Vehicle>();
        vehicle.Dynamics = vehicle.gameObject.AddComponent<Dynamics>();
        vehicle.gameObject.AddComponent<MilitaryRG31IgnitionControllerComponent>();
        vehicle.RearviewCameras.Add(new GameObject("RearviewLeft").AddComponent<Camera>());
        vehicle.RearviewCameras.Add(new GameObject("RearviewRight").AddComponent<Camera>());
        new GameObject("OnGUIController").AddComponent<OnGUIControllerForRewired>();
        new GameObject("PerformanceDebugger").AddComponent<PerformanceDebuggerManager>();

        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        var installer = context.gameObject.AddComponent<GameInstaller>();
        installer.inputPlayerName = "Player0";
        installer.mainVehicle = vehicle;
        installer.frameRateCameras = new List<Camera>(vehicle.RearviewCameras) { minimapCamera };
        context.Installers.Add(installer);
        context.Run();

        var registry = (RegistryService)context.Container.Resolve<IRegistryService>();
        registry.NetworkRegistry.Add(vehicle.gameObject);
        registry.ReplayRegistry.AddRange(new[] { vehicle.gameObject, mainCamera.gameObject });
        registry.TrainingManagerRegistry.Add(minimapCamera.gameObject);
    }
}
