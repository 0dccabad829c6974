/*
 * Binds the free-route editor services: the settings, a route manager component added to this
 * object, the scene and editor services, localization texts and configuration. Both files are read
 * from the application base directory when bindings are installed, so a missing file fails
 * installation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RouteCreator;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Zenject;

namespace TrainingManager {
  public class FreeRoutesInstaller : MonoInstaller {
    public FreeRouteSettings settings = new FreeRouteSettings();

    public override void InstallBindings() {
      Container.BindInstance(settings);
      Container.BindInstance(gameObject.AddComponent<TrainingManagerEditorFreeRouteManager>());
      Container.BindInstance(new TrainingManagerEditorGlobalService());
      Container.BindInstance(new TrainingManagerSceneService());
      Container.BindInstance<ILocalizationService>(new LocalizationService(Path.Combine(AppContext.BaseDirectory, "localization.json")));
      Container.BindInstance<IConfiguration>(JsonUtility.FromJson<JsonConfiguration>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json"))));
    }

    [Serializable]
    public class FreeRouteSettings {
      /// <summary>
      /// Maps a display name to a prefab name and asset type; SetEntity searches by prefab name and
      /// takes the first match.
      /// </summary>
      public Dictionary<string, Tuple<string, AssetType>> characterOptions = new Dictionary<string, Tuple<string, AssetType>> {
        { "Man", Tuple.Create("Person_Man", AssetType.person) },
        { "Woman", Tuple.Create("Person_Woman", AssetType.person) },
        { "Sedan", Tuple.Create("Vehicle_Sedan", AssetType.vehicle) },
        { "Truck", Tuple.Create("Vehicle_Truck", AssetType.vehicle) },
        { "Football", Tuple.Create("Ball_Football", AssetType.ball) },
        { "Basketball", Tuple.Create("Ball_Basketball", AssetType.ball) },
        { "Dog", Tuple.Create("Animal_Dog", AssetType.animal) },
        { "Horse", Tuple.Create("Animal_Horse", AssetType.animal) },
        { "Forklift", Tuple.Create("Logsim_Forklift", AssetType.logsimVehicle) },
      };
    }
  }
}
