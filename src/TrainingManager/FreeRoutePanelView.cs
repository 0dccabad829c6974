/*
 * Builds the free-route panel in code and connects it to a new FreeRoutePanelController. Each
 * control is a GameObject whose name matches a non-public field of its owner, and Control assigns
 * it by reflection, so renaming a field or a control name silently leaves that field empty. Input
 * fields, toggles and dropdowns call parameterless controller methods on change; the changed
 * values themselves are not passed on.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TrainingManager {
  // The free-route panel's prefab: its controls, each in a row with its label, wired to the panel's methods.
  public static class FreeRoutePanelView {
    public static FreeRoutePanelController Build() {
      var root = new GameObject("FreeRoutePanel");
      root.AddComponent<RectTransform>().rect = new Rect(0, 0, 20, 0);
      var c = root.AddComponent<FreeRoutePanelController>();
      var panel = new GameObject("Panel");
      var panelTransform = panel.AddComponent<RectTransform>();
      panelTransform.rect = new Rect(0, 0, 300, 400);
      panelTransform.localPosition = new Vector3(20, -50, 0);
      panelTransform.parent = root.transform;
      // Looked up on PanelController, where panel is declared, and set on the new controller.
      typeof(PanelController).GetField("panel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, panel);

      // The title and name display get no label row.
      Control<TextMeshProUGUI>(c, panel, "panelTitle");
      Control<TextMeshProUGUI>(c, panel, "nameDisplay");
      AddInputField(c, panel, "Name", "routeNameInputField", c.SetRouteName);
      // The cast lets the two methods combine into one delegate, called in order on each change.
      // Option indexes follow this order: Person is 0 and Animal is 3.
      AddDropdown(c, panel, "Entity type", "entitytypeDropdown", "typeDropdownArrowImage",
        (Action)c.UpdateEntityDropdownAccordingToSelectedType + c.SetUIAccordingEntityType, "Person", "Vehicle", "Ball", "Animal");
      AddDropdown(c, panel, "Entity", "entityDropdown", "dropdownArrowImage", c.SetEntityFromDropDownSelection);
      AddToggle(c, panel, "Lights", "lightsToggle", c.SetLights);
      AddToggle(c, panel, "Backwards", "backwardsToggle", c.SetBackwards);
      AddToggle(c, panel, "Force speed", "forceSpeedToggle", c.SetForceSpeedBool);
      AddInputField(c, panel, "Forced speed (km/h)", "forcedSpeedInputField", c.SetForcedSpeed);
      AddInputField(c, panel, "Initial speed (km/h)", "initialSpeedInputField", c.SetInitialSpeed);
      AddInputField(c, panel, "Max speed (km/h)", "maxSpeedInputField", c.SetMaxSpeed);
      AddInputField(c, panel, "Acceleration (m/s2)", "accelerationInputField", c.SetAcceleration);
      // AddInputField returns the row, so the plus and minus buttons sit beside the field.
      GameObject brakeRow = AddInputField(c, panel, "Brake intensity", "brakeIntensityInputField", c.SetBrakeIntensity);
      AddButton(c, brakeRow, "brakeIntensityPlusButton", c.AddUnitToBrakeIntensity);
      AddButton(c, brakeRow, "brakeIntensityMinusButton", c.SubstractUnitToBrakeIntensity);
      AddToggle(c, panel, "Loop", "loopToggle", c.SetLoop);
      AddToggle(c, panel, "Chased", "chasedToggle", c.SetChased);
      AddToggle(c, panel, "Passive", "passiveToggle", c.SetPassive);

      // The script panel owns its tab and validation text, so those go to its fields, while the
      // validate button is assigned on the controller but placed inside the script panel.
      var scripts = Control<MojoPanelController>(c, panel, "mojoPanelController");
      Control<TMP_InputField>(scripts, scripts.gameObject, "scriptTab");
      Control<TextMeshProUGUI>(scripts, scripts.gameObject, "validationText");
      AddButton(c, scripts.gameObject, "validateButton", c.Validate);

      AddButton(c, panel, "deleteNodeButton", c.DeleteNode);
      AddButton(c, panel, "deleteRouteButton", c.DeleteRoute);
      AddButton(c, panel, "playButton", c.PlayRouteUnderEdition);
      AddButton(c, panel, "stopButton", c.StopRouteUnderEdition);
      AddButton(c, panel, "copyNameButton", c.CopyNameToClipboard);
      AddButton(c, panel, "moveGizmoButton", c.ShowMoveGizmo);
      return c;
    }

    /// <summary>
    /// Creates the object with the component, parents it, and assigns it to the owner's non-public
    /// field of the same name; with no such field, the assignment is skipped.
    /// </summary>
    private static T Control<T>(object owner, GameObject parent, string name) where T : Component {
      var control = new GameObject(name).AddComponent<T>();
      control.transform.parent = parent.transform;
      owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(owner, control);
      return control;
    }

    private static GameObject Row(object owner, GameObject panel, string label) {
      // The row is named after the label, for example "Name row", with a text child named after
      // the label and showing it.
      GameObject row = Control<RectTransform>(owner, panel, label + " row").gameObject;
      Control<TextMeshProUGUI>(owner, row, label).text = label;
      return row;
    }

    private static GameObject AddInputField(object owner, GameObject panel, string label, string name, Action set) {
      var field = Control<TMP_InputField>(owner, Row(owner, panel, label), name);
      field.placeholder = Control<TextMeshProUGUI>(owner, field.gameObject, "Placeholder");
      // The entered string is discarded; set is called without it.
      field.onEndEdit.AddListener(_ => set());
      // The field's parent is the row.
      return field.transform.parent.gameObject;
    }

    private static void AddToggle(object owner, GameObject panel, string label, string name, Action set) {
      var toggle = Control<Toggle>(owner, Row(owner, panel, label), name);
      // The checkmark image shows the on state.
      toggle.graphic = Control<Image>(owner, toggle.gameObject, "Checkmark");
      toggle.onValueChanged.AddListener(_ => set());
    }

    private static void AddDropdown(object owner, GameObject panel, string label, string name, string arrow, Action set, params string[] options) {
      var dropdown = Control<TMP_Dropdown>(owner, Row(owner, panel, label), name);
      Control<Image>(owner, dropdown.gameObject, arrow);
      // Options are appended in the given order.
      dropdown.options.AddRange(options.Select(option => new TMP_Dropdown.OptionData(option)));
      dropdown.onValueChanged.AddListener(_ => set());
    }

    private static void AddButton(object owner, GameObject parent, string name, Action click) {
      var button = Control<Button>(owner, parent, name);
      // The button gets an Image on its own object as its target graphic.
      button.targetGraphic = button.gameObject.AddComponent<Image>();
      button.onClick.AddListener(() => click());
    }
  }
}
