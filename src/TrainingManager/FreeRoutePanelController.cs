/*
 * Drives the edit panel for a free route and its selected node. On injection it caches the route
 * under edit, fills the entity dropdowns from the injected settings, copies route and node data
 * into the widgets, and then enables or greys out each widget by rule. Each widget callback reads
 * its control, converts text to numbers (km/h to m/s for speeds) and pushes the value through the
 * free-route manager, which holds the selected node and route shared by this panel. Start wires
 * the force-speed and passive toggles and loads the route's scripts into the script panel.
 * OnDestroy writes the script text back and ends edit mode for the route.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zenject;

namespace TrainingManager {
    public class FreeRoutePanelController : PanelController, IInitializable {

    #region Dependency Injection
    /// <summary>
    /// Owns the selected node, the selected route and the route under edit; almost every setter
    /// below reaches route data through it rather than holding its own copy.
    /// </summary>
    [Inject] private TrainingManagerEditorFreeRouteManager _frManager;
    /// <summary>
    /// Supplies characterOptions, read here as pairs of option id to (prefab name, asset type),
    /// used both to build the entity dropdown and to map between ids and prefab names.
    /// </summary>
    [Inject] private FreeRoutesInstaller.FreeRouteSettings _settings;
    [Inject] private TrainingManagerEditorGlobalService tmGlobalService;

    /// <summary>
    /// Read only in Initialize, where its TMBaseProduct value decides which entity types the type
    /// dropdown offers.
    /// </summary>
    [Inject] private TellaDor.Configuration.IConfiguration configuration;

    #endregion

    #region UI
 
    /// <summary>
    /// Hosts the script tabs; the first tab's text is what Start fills and OnDestroy saves back.
    /// </summary>
    [SerializeField] protected MojoPanelController mojoPanelController;

    [SerializeField] TextMeshProUGUI panelTitle;
    
    [SerializeField] TMP_InputField routeNameInputField;

    [SerializeField] TMP_Dropdown entitytypeDropdown;

    [SerializeField] Image typeDropdownArrowImage;

    [SerializeField] TMP_Dropdown entityDropdown;
        
    [SerializeField] Image dropdownArrowImage;
    
    [SerializeField] Toggle lightsToggle;

    [SerializeField] Toggle backwardsToggle;

    [SerializeField] Toggle forceSpeedToggle;

    [SerializeField] TMP_InputField forcedSpeedInputField;

    [SerializeField] TMP_InputField initialSpeedInputField;

    [SerializeField] TMP_InputField maxSpeedInputField;

    [SerializeField] TMP_InputField accelerationInputField;

    [SerializeField] TMP_InputField brakeIntensityInputField;
    
    [SerializeField] Toggle loopToggle;

    [SerializeField] Toggle chasedToggle;

    [SerializeField] Toggle passiveToggle;
    
    /// <summary>
    /// Shows the stored route name, refreshed from route data after a rename so it reflects what
    /// the manager kept.
    /// </summary>
    [SerializeField] TextMeshProUGUI nameDisplay;
    
    #endregion

    #region DATA


    private bool manyEntities;

    private GameObject currentRepeatPanel;

    #endregion
    
    /// <summary>
    /// Both script checks delegate to the script panel, so their results depend only on the tabs it
    /// holds.
    /// </summary>
    public void Validate() {
      mojoPanelController.ValidateScriptsInTabs();
    }

    public bool IsScriptsCodeOK() {
      return mojoPanelController.IsScriptsCodeOk();
      }


    /// <summary>
    /// Set once the panel has been moved to fit the screen, so AdjustEditItemPanelToScreen shifts
    /// it only once per panel instance.
    /// </summary>
    private bool _panelAdjusted;

    [Inject] private ILocalizationService localization;
    
    /// <summary>
    /// Cached in Initialize; reads of name, node values and scripts go through this reference,
    /// while several setters fetch the route from the manager again.
    /// </summary>
    private RouteCreator.FreeRouteController _underEditionRoute;
   
    /// <summary>
    /// Marked [Inject], so Zenject calls it after the injected fields above are filled.
    /// </summary>
    [Inject]
    public void Initialize() {
      _underEditionRoute = _frManager.GetUnderEditModeRoute();
      // The dropdown options must exist before UpdateDataDisplay, which picks the entity index
      // from them.
      UpdateEntityDropdownOptions(_underEditionRoute._character.type);

      // For the LOGSIM product the type dropdown drops its Ball and Animal entries; Single throws
      // unless exactly one option carries each text.
      if (this.configuration.TMBaseProduct.Equals("LOGSIM",
            StringComparison.InvariantCultureIgnoreCase)) {
        this.entitytypeDropdown.options.Remove(this.entitytypeDropdown.options.Single(item => item.text == "Ball"));
        this.entitytypeDropdown.options.Remove(this.entitytypeDropdown.options.Single(item => item.text == "Animal"));
      }

      // Widgets are filled before the enable rules run, because those rules read toggle states
      // such as passive and force speed.
      UpdateDataDisplay();
      SetUIAccordingToFreeRouteLogic();
      
      // Registers this panel as the scene service's item options panel.
      _tmSceneService.ItemOptionsPanel = this;
    }
    
    void Start() {
      forceSpeedToggle.onValueChanged.AddListener((a) => { SetUIAccordingToForceSpeedToggle(); });
      // Turning passive on first copies the previous node's data onto the selected node and
      // redisplays it, then the widgets are re-enabled for the new state.
      passiveToggle.onValueChanged.AddListener((a) => {
        if (passiveToggle.isOn) {
          SetSelectedDataAsPreviousNode();
        }

        SetUIAccordingToPassiveToggle();
      });

      // Loads the selected route's scripts into the script panel; if the manager has a file name
      // recorded for this route id, that name replaces the first tab's text.
      mojoPanelController.ReadScripts(_frManager.GetSelectedRoute().routeData.Scripts);
      if (_frManager._routeIdsWithMojoScripts.ContainsKey(_frManager.GetRouteIdFromSelectedNode())) {
        int routeIdFromSelectedNode = _frManager.GetRouteIdFromSelectedNode();
        string nameOfFile = _frManager._routeIdsWithMojoScripts[routeIdFromSelectedNode];
        mojoPanelController.getTabs.ElementAt(0).Value.text = nameOfFile;
      }
      SetKeyboardMapEnabled(false);
    }

    #region internal

    /// <summary>
    /// Empty text is ignored, so clearing the field never blanks the stored route name.
    /// </summary>
    public void SetRouteName() {
      if (!string.IsNullOrEmpty(routeNameInputField.text)) {
        SetRouteName(routeNameInputField.text);
      }
    }

    private void SetRouteName(string name) {
      _frManager.SetRouteName(_frManager.GetFrcFromSelectedNodeTransform(), name);
      // The display is read back from route data rather than from the typed text.
      nameDisplay.text = _underEditionRoute.routeData.name;
    }

    /// <summary>
    /// Dropdown entries hold option ids; the id is mapped to a prefab name and the entity is
    /// replaced only when that prefab differs from the current character object's name, so
    /// reselecting the same entity does nothing.
    /// </summary>
    public void SetEntityFromDropDownSelection() {
      string entityNameFromDropDown = entityDropdown.options[entityDropdown.value].text;

      bool entityNameFromDropDownIsDifferentFromSelected =
        PrefabNameFromId(entityNameFromDropDown) != _frManager.GetSelectedRoute()._character.gameObject.name;

      if (!string.IsNullOrEmpty(entityNameFromDropDown) && entityNameFromDropDownIsDifferentFromSelected) {
        SetEntityName(PrefabNameFromId(entityNameFromDropDown));
      }
    }

    private void SetEntityName(string entityName) {
      _frManager.SetEntity(_frManager.GetFrcFromSelectedNodeTransform(), entityName);
    }

    /// <summary>
    /// The lights, backwards and force-speed setters find the route through the selected node's
    /// route id, while the speed, loop, chased and passive setters use the route under edit.
    /// </summary>
    public void SetLights() {
      SetLights(lightsToggle.isOn);
    }

    private void SetLights(bool value) {
      _frManager.SetLights(_frManager.GetFrcFromRouteId(_frManager.GetRouteIdFromSelectedNode()), value);
    }

    public void SetBackwards() {
      SetBackwards(backwardsToggle.isOn);
    }

    private void SetBackwards(bool value) {
      _frManager.SetBackwards(_frManager.GetFrcFromRouteId(_frManager.GetRouteIdFromSelectedNode()), value);
    }
    
    public void SetForceSpeedBool() {
      SetForceSpeedBool(forceSpeedToggle.isOn);
    }

    private void SetForceSpeedBool(bool value) {
      _frManager.SetForceSpeedBool(_frManager.GetFrcFromRouteId(_frManager.GetRouteIdFromSelectedNode()), value);
    }

    /// <summary>
    /// Dots are turned into commas before Single.Parse, so "12.5" and "12,5" reach the parser as
    /// the same text; how it is read then depends on the current culture, and non-numeric text
    /// makes Single.Parse throw.
    /// </summary>
    public void SetForcedSpeed() {
      if (!string.IsNullOrEmpty(forcedSpeedInputField.text)) {
        string kmhSpeed = forcedSpeedInputField.text.Replace('.', ',');
        SetForcedSpeed(Single.Parse(kmhSpeed));
      }
    }

    /// <summary>
    /// Converts km/h to m/s by multiplying by 1/3.6, so 36 km/h is stored as 10; UpdateDataDisplay
    /// multiplies by 3.6 to show it again.
    /// </summary>
    private void SetForcedSpeed(float kmhspeed) {
      _frManager.SetForcedSpeed(_frManager.GetFrcFromRouteId(_frManager.GetRouteIdFromSelectedNode()),
        kmhspeed * (1 / 3.6f));
    }

    /// <summary>
    /// Same text handling as SetForcedSpeed; the route-level initial speed is stored in m/s.
    /// </summary>
    public void SetInitialSpeed() {
      if (!string.IsNullOrEmpty(initialSpeedInputField.text)) {
        string kmhSpeed = initialSpeedInputField.text.Replace('.', ',');
        SetInitialSpeed(Single.Parse(kmhSpeed));
      }
    }

    private void SetInitialSpeed(float initialKmhSpeed) {
      _frManager.SetInitialSpeed(_frManager.GetUnderEditModeRoute(), initialKmhSpeed * (1 / 3.6f));
    }

    /// <summary>
    /// Same text handling as SetForcedSpeed; the node's max speed is stored in m/s and shown in
    /// km/h.
    /// </summary>
    public void SetMaxSpeed() {
      if (!string.IsNullOrEmpty(maxSpeedInputField.text)) {
        string kmhSpeed = maxSpeedInputField.text.Replace('.', ',');
        SetMaxSpeed(Single.Parse(kmhSpeed));
      }
    }

    private void SetMaxSpeed(float maxKmhSpeed) {
      _frManager.SetMaxSpeed(_frManager.GetUnderEditModeRoute(), maxKmhSpeed * (1 / 3.6f));
    }

    /// <summary>
    /// Acceleration is passed through unconverted and shown unconverted, so both sides use the same
    /// unit.
    /// </summary>
    public void SetAcceleration() {
      if (!string.IsNullOrEmpty(accelerationInputField.text)) {
        string acceleration = accelerationInputField.text.Replace('.', ',');
        SetAcceleration(Single.Parse(acceleration));
      }
    }

    private void SetAcceleration(float acceleration) {
      _frManager.SetAcceleration(_frManager.GetUnderEditModeRoute(), acceleration);
    }

    /// <summary>
    /// The typed value is clamped to 0..10: -3 becomes 0, 14 becomes 10, 4.5 stays 4.5. Unlike the
    /// speed fields, no dot-to-comma replacement is applied here.
    /// </summary>
    public void SetBrakeIntensity() {
      if (!string.IsNullOrEmpty(brakeIntensityInputField.text)) {
        float brakeIntensityValue = Single.Parse(brakeIntensityInputField.text);
        float validatedValue = brakeIntensityValue < 0f ? 0f : brakeIntensityValue > 10f ? 10f : brakeIntensityValue;
        SetBrakeIntensity(validatedValue);
      }
    }

    /// <summary>
    /// After storing, the field is rewritten from the selected node's stored value, so it shows
    /// whatever the manager kept.
    /// </summary>
    private void SetBrakeIntensity(float brakeIntensity) {
      _frManager.SetBrakeIntensity(_frManager.GetUnderEditModeRoute(), brakeIntensity);
      brakeIntensityInputField.text = _underEditionRoute.routeData
        .nodes[_frManager.GetNodeIdFromSelectedNode()].BrakeIntensity
        .ToString();
    }


    public void SetLoop() {
      SetLoop(loopToggle.isOn);
    }

    private void SetLoop(bool value) {
      _frManager.SetLoop(_frManager.GetUnderEditModeRoute(), value);
    }

    public void SetChased() {
      SetChased(chasedToggle.isOn);
    }

    private void SetChased(bool value) {
      _frManager.SetChased(_frManager.GetUnderEditModeRoute(), value);
    }

    public void SetPassive() {
      SetPassive(passiveToggle.isOn);
    }

    private void SetPassive(bool value) {
      _frManager.SetPassive(_frManager.GetUnderEditModeRoute(), value);
    }

    /// <summary>
    /// A route with exactly two nodes is refused with a localized popup, so deleting a node never
    /// leaves fewer than two.
    /// </summary>
    public void DeleteNode() {
      RouteCreator.FreeRouteController selectedFrc =
        _frManager.GetFrcFromRouteId(_frManager.GetRouteIdFromSelectedNode());
      if (selectedFrc.routeData.nodes.NodeCount == 2) {
        string title = localization.Get("hud_not_available_title");
        string content = localization.Get("locution_1931");
        _frManager.ShowPopUp(title, content);
      } else {
        // Called before the node is removed from the route data.
        _frManager.AllSelectedRouteNodesPartOfRenderPath();
        selectedFrc.DeleteNode(_frManager._selectedNode);
        // Unity defers Destroy to the end of the frame, so _selectedNode can still be read for the
        // Id check below.
        Destroy(_frManager._selectedNode.gameObject);
        // Removing node 0 or 1 changes the route's first segment, so the character's start
        // position and rotation are recomputed.
        if (_frManager._selectedNode.Id == 0 || _frManager._selectedNode.Id == 1) {
          _frManager.GetSelectedRoute().SetCharacterInitPosAndRot();
        }

        // Clears the selection so later calls do not act on the removed node.
        _frManager._selectedNode = null;
      }
    }

    
    public void DeleteRoute() {
      _frManager.DeleteFreeRoute(_frManager.GetFrcFromRouteId(_frManager.GetRouteIdFromSelectedNode()));
    }

    /// <summary>
    /// Adds one and rounds halves away from zero, then caps at 10: 2.5 becomes 3.5 and rounds to 4;
    /// 9.7 becomes 10.7, rounds to 11 and is capped at 10. An empty field sets 1.
    /// </summary>
    public void AddUnitToBrakeIntensity() {
      if (!string.IsNullOrEmpty(brakeIntensityInputField.text)) {
        double incrementedValue = Math.Round(Double.Parse(brakeIntensityInputField.text) + 1f, 0,
          MidpointRounding.AwayFromZero);
        incrementedValue = incrementedValue > 10f ? 10f : incrementedValue;
        SetBrakeIntensity((float) incrementedValue);
      } else {
        SetBrakeIntensity(1f);
      }

      brakeIntensityInputField.text =
        _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].BrakeIntensity.ToString();
    }

    /// <summary>
    /// Mirror of AddUnitToBrakeIntensity with a floor of 0: 2.5 becomes 1.5 and rounds to 2; 0.3
    /// becomes -0.7, rounds to -1 and is raised to 0. An empty field sets 0.
    /// </summary>
    public void SubstractUnitToBrakeIntensity() {
      if (!string.IsNullOrEmpty(brakeIntensityInputField.text)) {
        double decrementedValue = Math.Round(Double.Parse(brakeIntensityInputField.text) - 1f, 0,
          MidpointRounding.AwayFromZero);
        decrementedValue = decrementedValue < 0f ? 0f : decrementedValue;
        SetBrakeIntensity((float) decrementedValue);
      } else {
        SetBrakeIntensity(0);
      }

      brakeIntensityInputField.text =
        _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].BrakeIntensity.ToString();
    }

    #endregion

    #region UI auxiliar methods

    /// <summary>
    /// Maps the enum to its toggle; values with no case return null.
    /// </summary>
    private Toggle GetField(ToggleFieldType type) {
      switch (type) {
        case ToggleFieldType.lightsToggle:
          return lightsToggle;
        case ToggleFieldType.backwardsToggle:
          return backwardsToggle;
        case ToggleFieldType.forceSpeedToggle:
          return forceSpeedToggle;
        case ToggleFieldType.loopToggle:
          return loopToggle;
        case ToggleFieldType.passiveToggle:
          return passiveToggle;
        default:
          return null;
      }
    }

    /// <summary>
    /// Maps the enum to its input field; values with no case return null.
    /// </summary>
    private TMP_InputField GetField(InputFieldType type) {
      switch (type) {
        case InputFieldType.routeNameInputField:
          return routeNameInputField;
        case InputFieldType.forcedSpeedInputField:
          return forcedSpeedInputField;
        case InputFieldType.initialSpeedInputField:
          return initialSpeedInputField;
        case InputFieldType.maxSpeedInputField:
          return maxSpeedInputField;
        case InputFieldType.accelerationInputField:
          return accelerationInputField;
        case InputFieldType.brakeIntensityInputField:
          return brakeIntensityInputField;
        default:
          return null;
      }
    }

    /// <summary>
    /// asToggleValue chooses the polarity: true enables the field when the toggle is on, false
    /// enables it when the toggle is off. The colour change reaches every TMP text under the
    /// field's parent and the first two buttons found there.
    /// </summary>
    private void SetField(InputFieldType type, Toggle fromWhomFieldDependsToggle, bool asToggleValue) {
      bool setAs = asToggleValue ? fromWhomFieldDependsToggle.isOn : !fromWhomFieldDependsToggle.isOn;
      GetField(type).interactable = setAs;
      foreach (TextMeshProUGUI label in GetField(type).gameObject.transform.parent
                 .GetComponentsInChildren<TextMeshProUGUI>()) {
        label.color = GetColor(TextType.label, setAs);
      }

      GetField(type).placeholder.color = GetColor(TextType.textBoxPlaceHolder, setAs);
      Button[] buttons = GetField(type).gameObject.transform.parent.GetComponentsInChildren<Button>();
      if (buttons.Length != 0) {
        buttons[0].targetGraphic.color = GetColor(TextType.label, setAs);
        buttons[1].targetGraphic.color = GetColor(TextType.label, setAs);
      }
    }
    
    /// <summary>
    /// Same polarity rule as SetField, applied to a dropdown, its sibling texts and its arrow
    /// image.
    /// </summary>
    private void SetDropdownField(TMP_Dropdown dropdown, Toggle fromWhomFieldDependsToggle, bool asToggleValue, Image arrowImage) {
      bool setAs = asToggleValue ? fromWhomFieldDependsToggle.isOn : !fromWhomFieldDependsToggle.isOn;
      dropdown.interactable = setAs;
      foreach (TextMeshProUGUI label in dropdown.gameObject.transform.parent
                 .GetComponentsInChildren<TextMeshProUGUI>()) {
        label.color = GetColor(TextType.label, setAs);
      }

      arrowImage.color = GetColor(TextType.label, setAs);
    }
    
    /// <summary>
    /// Variant that takes the enabled state directly instead of deriving it from a toggle.
    /// </summary>
    private void SetDropdownField(TMP_Dropdown dropdown, bool setAs, Image arrowImage) {
      dropdown.interactable = setAs;
      foreach (TextMeshProUGUI label in dropdown.gameObject.transform.parent
                 .GetComponentsInChildren<TextMeshProUGUI>()) {
        label.color = GetColor(TextType.label, setAs);
      }

      arrowImage.color = GetColor(TextType.label, setAs);
    }

    /// <summary>
    /// Toggle version of the polarity rule; it recolours the toggle graphic, the first TMP text
    /// under its parent and the first two buttons there.
    /// </summary>
    private void SetField(ToggleFieldType type, Toggle fromWhomFieldDependsToggle, bool asToggleValue) {
      bool setAs = asToggleValue ? fromWhomFieldDependsToggle.isOn : !fromWhomFieldDependsToggle.isOn;
      GetField(type).interactable = setAs;
      GetField(type).graphic.color = GetColor(TextType.label, setAs);
      GetField(type).gameObject.transform.parent.GetComponentInChildren<TextMeshProUGUI>().color =
        GetColor(TextType.label, setAs);
      Button[] buttons = GetField(type).gameObject.transform.parent.GetComponentsInChildren<Button>();
      if (buttons.Length != 0) {
        for (int index = 0; index < buttons.Length; index++) {
          buttons[0].targetGraphic.color = GetColor(TextType.label, setAs);
          buttons[1].targetGraphic.color = GetColor(TextType.label, setAs);
        }
      }
    }

    /// <summary>
    /// Direct-state versions of the SetField pair above, used where the rule does not follow a
    /// single toggle.
    /// </summary>
    private void SetField(InputFieldType type, bool setAs) {
      GetField(type).interactable = setAs;
      foreach (TextMeshProUGUI label in GetField(type).gameObject.transform.parent
                 .GetComponentsInChildren<TextMeshProUGUI>()) {
        label.color = GetColor(TextType.label, setAs);
      }

      GetField(type).placeholder.color = GetColor(TextType.textBoxPlaceHolder, setAs);
      Button[] buttons = GetField(type).gameObject.transform.parent.GetComponentsInChildren<Button>();
      if (buttons.Length != 0) {
        buttons[0].targetGraphic.color = GetColor(TextType.label, setAs);
        buttons[1].targetGraphic.color = GetColor(TextType.label, setAs);
      }
    }

    private void SetField(ToggleFieldType type, bool setAs) {
      GetField(type).interactable = setAs;
      GetField(type).graphic.color = GetColor(TextType.label, setAs);
      GetField(type).gameObject.transform.parent.GetComponentInChildren<TextMeshProUGUI>().color =
        GetColor(TextType.label, setAs);
      Button[] buttons = GetField(type).gameObject.transform.parent.GetComponentsInChildren<Button>();
      if (buttons.Length != 0) {
        buttons[0].targetGraphic.color = GetColor(TextType.label, setAs);
        buttons[1].targetGraphic.color = GetColor(TextType.label, setAs);
      }
    }
    

    /// <summary>
    /// Enabled labels are opaque white (255,255,255,255) and enabled placeholders grey
    /// (101,101,101,230); anything disabled gets dark grey (64,64,64,230) whatever its type.
    /// </summary>
    private Color32 GetColor(TextType type, bool status) {
      Color32 color;
      if (status) {
        color = type == TextType.textBoxPlaceHolder ? new Color32(101, 101, 101, 230) : new Color32(255, 255, 255, 255);
      } else {
        color = new Color32(64, 64, 64, 230);
      }

      return color;
    }

    private void SetUIAccordingToForceSpeedToggle() {
      //forcedSpeedInputField INTERACTABLE forceSpeedToggle.isOn = true;
      SetField(InputFieldType.forcedSpeedInputField, forceSpeedToggle, true);

      //initialSpeedInputField CANNOT BE CHANGED IF NODE IS INNER forceSpeedToggle.isOn = false
      if (_frManager.IsSelectedNodeInner()) {
        // Inner nodes always keep initial speed read-only; otherwise it is editable only while
        // force speed is off.
        SetField(InputFieldType.initialSpeedInputField, false);
      } else {
        SetField(InputFieldType.initialSpeedInputField, forceSpeedToggle, false);
      }

      //maxSpeedInputField INTERACTABLE forceSpeedToggle.isOn = false
      SetField(InputFieldType.maxSpeedInputField, forceSpeedToggle, false);

      //accelerationInputField INTERACTABLE forceSpeedToggle.isOn = false
      SetField(InputFieldType.accelerationInputField, forceSpeedToggle, false);

      //brakeIntensityInputField INTERACTABLE forceSpeedToggle.isOn = false
      SetField(InputFieldType.brakeIntensityInputField, forceSpeedToggle, false);
    }

    /// <summary>
    /// Passing this flag as the polarity yields: inner and not passive gives setAs = passive.isOn =
    /// false; not inner and not passive gives !false = true; passive on gives false. So name and
    /// entity widgets are editable only on a non-inner, non-passive node.
    /// </summary>
    private void SetUIAccordingToPassiveToggle() {
      bool innerNodeAndNotPassiveNode = _frManager.IsSelectedNodeInner() && !passiveToggle.isOn;

      SetField(InputFieldType.routeNameInputField, passiveToggle, innerNodeAndNotPassiveNode);
      
      SetDropdownField(entitytypeDropdown, passiveToggle, innerNodeAndNotPassiveNode, typeDropdownArrowImage);
      SetDropdownField(entityDropdown, passiveToggle, innerNodeAndNotPassiveNode, dropdownArrowImage);
      

      // Polarity trace: passive on always disables; with passive off, a non-vehicle type passes
      // true and gets isOn = false (disabled), while a vehicle type passes false and gets true
      // (enabled). The dropdown index is compared with the AssetType values, so option order must
      // match that enum.
      bool isPerson = entitytypeDropdown.value != (int) RouteCreator.AssetType.vehicle && !passiveToggle.isOn;
      SetField(ToggleFieldType.lightsToggle, passiveToggle, isPerson);
      SetField(ToggleFieldType.backwardsToggle, passiveToggle, isPerson);


      // With polarity false, these widgets are editable exactly when passive is off.
      SetField(ToggleFieldType.forceSpeedToggle, passiveToggle, false);
      SetField(InputFieldType.forcedSpeedInputField, passiveToggle, false);

      SetField(InputFieldType.initialSpeedInputField, passiveToggle, innerNodeAndNotPassiveNode);
      SetField(InputFieldType.maxSpeedInputField, passiveToggle, false);
      SetField(InputFieldType.accelerationInputField, passiveToggle, false);
      SetField(InputFieldType.brakeIntensityInputField, passiveToggle, false);

      SetField(ToggleFieldType.loopToggle, passiveToggle, innerNodeAndNotPassiveNode);
      // When not passive the force-speed toggle is enabled outright, and the speed fields are then
      // re-derived from it, overriding the passive-based settings just made.
      if (!passiveToggle.isOn) {
        //forceSpeedToggle UI ACCORDING TO THIS STATES
        SetField(ToggleFieldType.forceSpeedToggle, true);
        SetUIAccordingToForceSpeedToggle();
      }
    }

    /// <summary>
    /// Order matters: each later call rewrites widgets the earlier ones set, so the inner-node
    /// rules decide the name, entity, initial speed and loop widgets, and the entity type decides
    /// lights and backwards when not passive.
    /// </summary>
    private void SetUIAccordingToFreeRouteLogic() {
      SetUIAccordingToPassiveToggle();
      SetUIAccordingToIsInteriorNode();
      SetUIAccordingEntityType();
    }

    private void SetUIAccordingToIsInteriorNode() {
      bool IsInnerNode = _frManager.IsSelectedNodeInner();
      SetField(InputFieldType.routeNameInputField, !IsInnerNode);
      SetDropdownField(entitytypeDropdown, !IsInnerNode, typeDropdownArrowImage);
      SetDropdownField(entityDropdown, !IsInnerNode, dropdownArrowImage);

      //INTERACTABLE initialSpeedInputField ONLY IF !IsInnerNode && NOT forceSpeedToggle.isOn && NOT passiveToggle.isOn
      bool initialSpeedInteractable = !IsInnerNode & !passiveToggle.isOn & !forceSpeedToggle.isOn;
      SetField(InputFieldType.initialSpeedInputField, initialSpeedInteractable);

      //INTERACTABLE LOOP TOGGLE IF NOT InnerNode
      SetField(ToggleFieldType.loopToggle, !IsInnerNode);

      // The passive toggle is only adjusted on non-inner nodes, and it stays disabled on the
      // route's first node, which has no previous node to copy from.
      if (!IsInnerNode) {
        //INTERACTABLE passive ONLY IS !_frManager.IsSelectedNodeTheFirst()
        bool nodeIsTheFirst = _frManager.IsSelectedNodeTheFirst();
        SetField(ToggleFieldType.passiveToggle, !nodeIsTheFirst);
      }
    }

    /// <summary>
    /// Lights and backwards are editable only for vehicle characters (either vehicle flag); while
    /// passive is on they are left as the passive rules set them.
    /// </summary>
    public void SetUIAccordingEntityType() {
      if (!passiveToggle.isOn) {
        RouteCreator.FreeRouteCharacter currentCharacter = _frManager.GetSelectedRoute()._character;
        bool IsCar = currentCharacter.isVehicle || currentCharacter.isLogsimVehicle;
        SetField(ToggleFieldType.lightsToggle, IsCar);
        SetField(ToggleFieldType.backwardsToggle, IsCar);
      }
    }

    private void UpdateDataDisplay() {
      string entityNode = localization.Get("locution_1925");
      string manageRoute = localization.Get("locution_1917");
      
      // Inner nodes get the entity-node title and other nodes the route-management title, both
      // read from localization.
      panelTitle.text = _frManager.IsSelectedNodeInner() ? entityNode : manageRoute;
      routeNameInputField.text = _underEditionRoute.routeData.name;
      
      int CharacterTypeIndex = (int) _frManager.GetSelectedRoute()._character.type;
      // logsimVehicle has no entry of its own in the type dropdown, because its options are listed
      // under vehicle, so it shows as vehicle.
      CharacterTypeIndex = CharacterTypeIndex == (int) RouteCreator.AssetType.logsimVehicle ? (int) RouteCreator.AssetType.vehicle : CharacterTypeIndex;
      entitytypeDropdown.value = CharacterTypeIndex;
      // Depends on UpdateEntityDropdownOptions having filled the options for the current type.
      entityDropdown.value = IndexFromPrefabName();

      lightsToggle.isOn = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].Lights;
      backwardsToggle.isOn = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].Backwards;

      forceSpeedToggle.isOn = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].ForceVehicleSpeed;
      // Stored speeds are in m/s and shown in km/h: 10 m/s appears as 36.
      forcedSpeedInputField.text = (_underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].forcedSpeed * 3.6f).ToString();
      
      // Initial speed comes from the route, while the other speed values come from the selected
      // node.
      initialSpeedInputField.text = (_underEditionRoute.routeData.initialSpeed * 3.6f).ToString();
      maxSpeedInputField.text = (_underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].MaxSpeed * 3.6f).ToString();
      accelerationInputField.text = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].AccelerationInms2.ToString();
      brakeIntensityInputField.text = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].BrakeIntensity.ToString();

      loopToggle.isOn = _underEditionRoute.routeData.loop;
      chasedToggle.isOn = _underEditionRoute.routeData.chased;

      passiveToggle.isOn = _underEditionRoute.routeData.nodes[_frManager.GetNodeIdFromSelectedNode()].IsPasiveNode;
      
      nameDisplay.text = _underEditionRoute.routeData.name;
    }

    /// <summary>
    /// Rebuilds the entity list for the chosen type, selects the current prefab if it is listed
    /// (IndexFromPrefabName returns -1 after logging otherwise), then applies that selection to the
    /// route.
    /// </summary>
    public void UpdateEntityDropdownAccordingToSelectedType() {
      UpdateEntityDropdownOptions((RouteCreator.AssetType) entitytypeDropdown.value);
      entityDropdown.value = IndexFromPrefabName();
      SetEntityFromDropDownSelection();
    }

    /// <summary>
    /// Clears and refills the options with the ids whose asset type matches; for vehicle,
    /// logsimVehicle ids are appended after the plain vehicle ids.
    /// </summary>
    private void UpdateEntityDropdownOptions(RouteCreator.AssetType type) {
      entityDropdown.options.Clear();
      _settings.characterOptions
        .Where(option => option.Value.Item2 == type)
        .Select(option => option.Key)
        .ToList()
        .ForEach((option => {
          entityDropdown.options.Add(new TMP_Dropdown.OptionData(option));
        }));
      if (type == RouteCreator.AssetType.vehicle) {
        _settings.characterOptions
          .Where(option => option.Value.Item2 == RouteCreator.AssetType.logsimVehicle)
          .Select(option => option.Key)
          .ToList()
          .ForEach((option => {
            entityDropdown.options.Add(new TMP_Dropdown.OptionData(option));
          }));
      }
    }

    /// <summary>
    /// Returns the prefab name stored for an option id and logs an error when it is null or empty.
    /// </summary>
    private string PrefabNameFromId(string id) {
      string prefabName = _settings.characterOptions[id].Item1;
      if (string.IsNullOrEmpty(prefabName)) Debug.LogError("No prefab name was ound for the id: " + id);
      return prefabName;
    }

    /// <summary>
    /// FirstOrDefault yields a default pair with a null Key when no option has the current prefab
    /// name, which the empty check below catches; the returned index is -1 when the id is not among
    /// the current options.
    /// </summary>
    private int IndexFromPrefabName() {
      string optionId = _settings.characterOptions
        .FirstOrDefault(option => option.Value.Item1 == _frManager.GetSelectedRoute()._character.gameObject.name)
        .Key;
      if (string.IsNullOrEmpty(optionId))
        Debug.LogError("id not found for prefab name: " + _frManager.GetSelectedRoute()._character.gameObject.name);

      int index = entityDropdown.options.FindIndex((option => option.text == optionId));
      if (index < 0) Debug.LogError("index not found for option id: " + optionId);
      return index;
    }

    /// <summary>
    /// The first node has no predecessor, so nothing is copied or redisplayed for it.
    /// </summary>
    private void SetSelectedDataAsPreviousNode() {
      if (!_frManager.IsSelectedNodeTheFirst()) {
        _frManager.SetSelectedDataAsPreviousNode();
        UpdateDataDisplay();
      }
    }

    /// <summary>
    /// Node clicks are switched off while the move gizmo is attached to the node's object.
    /// </summary>
    public virtual void ShowMoveGizmo() {
      _frManager._selectedNode.SetNodeUIClickable(false);
      _tmSceneService.ShowMoveGizmo(_frManager._selectedNode.gameObject);
    }

    /// <summary>
    /// Non-empty first-tab text is written back as the route's script. An empty tab on a route that
    /// had a script queues that script's first file for removal and drops the route's id from the
    /// script map. Either way, edit mode is then switched off.
    /// </summary>
    private void OnDestroy() {
      if (_frManager.GetUnderEditModeRoute().IsNotNull()) {
        var hasScriptsInRoute = _frManager._routeIdsWithMojoScripts.ContainsKey(_underEditionRoute.routeData.id);
        if (!string.IsNullOrEmpty(mojoPanelController.getTabs.ElementAt(0).Value.text)) {
          //IF CODE FIELD IS NOT EMPTY = UPDATE SCRIPT
          _frManager.UpdateMojoScriptsInManager(_frManager.GetUnderEditModeRoute(), mojoPanelController.getTabs.ElementAt(0).Value.text);
        } else if (hasScriptsInRoute) {
          //IF THE SCRIPTS HAVE BEEN REMOVED
          string scriptToRemove = _underEditionRoute.routeData.Scripts.ElementAt(0).FileName;
          tmGlobalService.AddScriptToRemove(scriptToRemove);
          _frManager._routeIdsWithMojoScripts.Remove(_underEditionRoute.routeData.id);
        }

        _frManager.GetUnderEditModeRoute().EditionStatus = false;
      }
    }

    public void AdjustEditItemPanelToScreen() {
      if (_panelAdjusted) {
        return;
      }
      // Click position in pixels; the checks below treat y as measured from the bottom of the
      // screen.
      Vector3 pos = _frManager._selectedNode.pixelCoorsMousePosOnClick;
      Rect parentRect = (transform as RectTransform).rect;
      Rect panelRect = panel.GetComponent<RectTransform>().rect;
      float panelX = panelRect.width + parentRect.width;
      float panelY = Mathf.Abs(panel.transform.localPosition.y) + panelRect.height;

      // Example: with the screen 1920 wide, a click at x 1500, panel width 400 and parent width
      // 200 gives panelX 600; 1500 + 600 > 1920, so the panel moves 600 to the left.
      if (pos.x + panelX > Screen.width) {
        panel.transform.localPosition -= new Vector3(panelX, 0, 0);
      }

      // Example: a click at y 300 with local y -100 and height 350 gives panelY 450; 300 - 450 <
      // 0, so the panel moves up by 150.
      if (pos.y - panelY < 0f)
      {
        panel.transform.localPosition += new Vector3(0, panelY - pos.y, 0);
      }
      _panelAdjusted = true;
    }

    /// <summary>
    /// The route's line renderer is hidden while the route plays and shown again by
    /// StopRouteUnderEdition.
    /// </summary>
    public void PlayRouteUnderEdition() {
      _underEditionRoute.Play(); //play current freeroute under edition
      _frManager.SetRouteLineRendererEnabled(_underEditionRoute, false);
    }

    public void StopRouteUnderEdition() {
      _underEditionRoute.Stop();
      _frManager.SetRouteLineRendererEnabled(_underEditionRoute, true);
    }

    /// <summary>
    /// Copies the stored route name, not the field text, to the system clipboard.
    /// </summary>
    public void CopyNameToClipboard() {
      GUIUtility.systemCopyBuffer = _underEditionRoute.routeData.name;
    }

    #endregion

    #region Enums

    /// <summary>
    /// Keys for the input-field overloads of GetField and SetField.
    /// </summary>
    private enum InputFieldType {
      routeNameInputField,
      entityNameInputFieldType,
      forcedSpeedInputField,
      initialSpeedInputField,
      maxSpeedInputField,
      accelerationInputField,
      brakeIntensityInputField
    }

    private enum TextType {
      label,
      textBoxPlaceHolder,
      textBoxTextComponent
    }

    /// <summary>
    /// Keys for the toggle overloads of GetField and SetField; chasedToggle has no entry, so those
    /// helpers never restyle it.
    /// </summary>
    private enum ToggleFieldType {
      lightsToggle,
      backwardsToggle,
      forceSpeedToggle,
      loopToggle,
      passiveToggle
    }

    #endregion
  }
}
