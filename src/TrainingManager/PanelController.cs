/*
 * Base for editor panels, holding the panel object and the injected scene service whose
 * keyboard-map flag it can set.
 */
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Zenject;

namespace TrainingManager {
  public class PanelController : MonoBehaviour {
    [SerializeField] protected GameObject panel;

    [Inject] protected TrainingManagerSceneService _tmSceneService;

    protected void SetKeyboardMapEnabled(bool enabled) {
      _tmSceneService.KeyboardMapEnabled = enabled;
    }
  }
}
