/*
 * Sets up a whole simulator scene in code: culture, scenes, displays, input actions, cameras, the
 * vehicle and debugging objects, then a Zenject scene context whose installers bind the game
 * services. After the context runs, it fills the registry lists and creates two free routes
 * through the resolved route manager. The order matters: the input actions and the player name
 * exist before the container runs, and services are resolved only after Run.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FENVENIA.PerformanceDebugger;
using GarralioZen.Services;
using GarralioZen.Services.Registry;
using Rewired;
using RouteCreator;
using StatesLibrary.ImplementationAchlys;
using TellaDor.Services.TrainingManager;
using TrainingManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using VehicleDynamics;
using Zenject;

public static class Scene
{
    public static void Build()
    {
        // Both the default and the current thread culture become Spanish, so number formatting and
        // parsing use a decimal comma.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        SceneManager.LoadScene("Simulator", LoadSceneMode.Single);
        SceneManager.LoadScene("PerformanceDebugger", LoadSceneMode.Additive);
        Display.displays = new[] { new Display(1920, 1080), new Display(1280, 720) };
        // Each action id comes from RewiredActions, so the ignition component reads the same ids;
        // only Ignition is a button, the others are axes. The player name must match
        // installer.inputPlayerName below.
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
        // A new list copied from the rearview cameras with the minimap added, so the frame-rate
        // service switches three cameras and not the main one.
        installer.frameRateCameras = new List<Camera>(vehicle.RearviewCameras) { minimapCamera };
        context.Installers.Add(installer);
        context.Installers.Add(context.gameObject.AddComponent<FreeRoutesInstaller>());
        context.Run();

        // The cast is needed because IRegistryService declares no members; the registry lists
        // exist only on RegistryService.
        var registry = (RegistryService)context.Container.Resolve<IRegistryService>();
        registry.NetworkRegistry.Add(vehicle.gameObject);
        registry.ReplayRegistry.AddRange(new[] { vehicle.gameObject, mainCamera.gameObject });
        registry.TrainingManagerRegistry.Add(minimapCamera.gameObject);

        var freeRoutes = context.Container.Resolve<TrainingManagerEditorFreeRouteManager>();
        // Each route is given as many nodes as positions, since node ids index routeData.nodes;
        // the prefab name must match one in FreeRouteSettings or SetEntity throws.
        freeRoutes.CreateRoute(Route(1, "Convoy", 4, new MojoScript { FileName = "convoy.mojo", Code = "on start { say(\"go\") }" }),
            "Vehicle_Truck", new Vector3(200, 800, 0), new Vector3(900, 800, 0), new Vector3(1700, 800, 0), new Vector3(1700, 200, 0));
        freeRoutes.CreateRoute(Route(2, "Walker", 2), "Person_Man", new Vector3(300, 500, 0), new Vector3(600, 500, 0));
    }

    private static RouteData Route(int id, string name, int nodeCount, params MojoScript[] scripts)
    {
        var route = new RouteData { id = id, name = name, initialSpeed = 10, Scripts = scripts.ToList() };
        route.nodes.AddRange(Enumerable.Range(0, nodeCount).Select(node => new NodeData { MaxSpeed = 20, AccelerationInms2 = 2, BrakeIntensity = 5 }));
        return route;
    }
}
