/*
 * Keeps shared state: a list of script names queued for removal, each logged when added, and scene
 * settings with one move-gizmo renderer that is made on first use and placed at a target.
 */
using System.Collections.Generic;
using TrainingManager;
using UnityEngine;

namespace TellaDor.Services.TrainingManager {
  public class TrainingManagerEditorGlobalService {
    public List<string> ScriptsToRemove { get; } = new List<string>();

    public void AddScriptToRemove(string fileName) {
      ScriptsToRemove.Add(fileName);
      Debug.Log($"Script {fileName} queued for removal");
    }
  }

  public class TrainingManagerSceneService {
    public PanelController ItemOptionsPanel { get; set; }
    public bool KeyboardMapEnabled { get; set; } = true;

    private MeshRenderer moveGizmo;

    public void ShowMoveGizmo(GameObject target) {
      // Unity's bool test is also false once the gizmo is destroyed, so a new one is made then.
      if (!moveGizmo) {
        moveGizmo = new GameObject("MoveGizmo").AddComponent<MeshRenderer>();
      }
      moveGizmo.transform.localPosition = target.transform.localPosition;
    }
  }
}
