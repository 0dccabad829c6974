/*
 * Creates free routes in the scene and holds the editing state: the selected node, the open edit
 * panel and a map of route ids to their first script's code. Clicking a node selects it and builds
 * a fresh injected panel at the mouse; Update closes the panel once the selection is gone. Route
 * lookups go through the selected node's parent, and the data setters write into the route's data
 * or the selected node's NodeData in place.
 */
using System.Collections.Generic;
using System.Linq;
using TrainingManager;
using RouteCreator;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.Services.TrainingManager {
  public class TrainingManagerEditorFreeRouteManager : MonoBehaviour {
    [Inject] private DiContainer container;
    [Inject] private FreeRoutesInstaller.FreeRouteSettings settings;

    /// <summary>
    /// Tested with Unity's bool conversion in Update, so a destroyed node counts as no selection.
    /// </summary>
    public FreeRouteNode _selectedNode;
    public Dictionary<int, string> _routeIdsWithMojoScripts = new Dictionary<int, string>();

    private readonly List<FreeRouteController> routes = new List<FreeRouteController>();
    private FreeRoutePanelController panel;

    /// <summary>
    /// Node ids follow position order, and each node's button selects that node, since node is a
    /// new variable on each iteration.
    /// </summary>
    public FreeRouteController CreateRoute(RouteData data, string prefabName, params Vector3[] positions) {
      var route = new GameObject(data.name).AddComponent<FreeRouteController>();
      route.gameObject.AddComponent<LineRenderer>();
      route.routeData = data;
      route._character = new GameObject(prefabName).AddComponent<FreeRouteCharacter>();
      route._character.gameObject.AddComponent<MeshRenderer>();
      route._character.transform.parent = route.transform;
      SetEntity(route, prefabName);
      for (int id = 0; id < positions.Length; id++) {
        var node = new GameObject($"{data.name} node {id}").AddComponent<FreeRouteNode>();
        node.Id = id;
        // Nodes are children of the route, which lets the selection helpers find its controller
        // through the parent.
        node.transform.parent = route.transform;
        node.transform.localPosition = positions[id];
        node.gameObject.AddComponent<Button>().onClick.AddListener(() => SelectNode(node));
        route.nodeObjects.Add(node);
      }
      route.SetCharacterInitPosAndRot();
      routes.Add(route);
      // Only the first script's code is recorded.
      if (data.Scripts.Count > 0) {
        _routeIdsWithMojoScripts[data.id] = data.Scripts[0].Code;
      }
      return route;
    }

    private void SelectNode(FreeRouteNode node) {
      // Closed first so only one panel exists.
      ClosePanel();
      _selectedNode = node;
      node.pixelCoorsMousePosOnClick = Input.mousePosition;
      // Needs _selectedNode set just above, since the route is found from it.
      GetSelectedRoute().EditionStatus = true;
      panel = FreeRoutePanelView.Build();
      panel.transform.localPosition = node.pixelCoorsMousePosOnClick;
      // The panel is built outside the container, so its injected fields are filled here, before
      // the panel is adjusted.
      container.Inject(panel);
      panel.AdjustEditItemPanelToScreen();
    }

    private void ClosePanel() {
      if (panel) {
        // DestroyImmediate removes the old panel at once, before SelectNode builds the next one.
        DestroyImmediate(panel.gameObject);
      }
    }

    private void Update() {
      if (!_selectedNode) {
        ClosePanel();
      }
    }

    #region Selection

    public FreeRouteController GetUnderEditModeRoute() {
      // The first route in edit mode, or null when none is.
      return routes.Find(route => route.EditionStatus);
    }

    public FreeRouteController GetFrcFromSelectedNodeTransform() {
      return _selectedNode.transform.parent.GetComponent<FreeRouteController>();
    }

    public FreeRouteController GetSelectedRoute() {
      return GetFrcFromSelectedNodeTransform();
    }

    public FreeRouteController GetFrcFromRouteId(int routeId) {
      return routes.Find(route => route.routeData.id == routeId);
    }

    public int GetRouteIdFromSelectedNode() {
      return GetSelectedRoute().routeData.id;
    }

    public int GetNodeIdFromSelectedNode() {
      return _selectedNode.Id;
    }

    public bool IsSelectedNodeTheFirst() {
      return _selectedNode.Id == 0;
    }

    public bool IsSelectedNodeInner() {
      // Neither first nor last: with 4 nodes, ids 1 and 2.
      return !IsSelectedNodeTheFirst() && _selectedNode.Id != GetSelectedRoute().routeData.nodes.NodeCount - 1;
    }

    #endregion

    #region Route data

    private NodeData SelectedNodeData(FreeRouteController frc) {
      // Returns the stored record itself, so the setters below change the route's data.
      return frc.routeData.nodes[_selectedNode.Id];
    }

    public void SetRouteName(FreeRouteController frc, string name) { frc.routeData.name = name; }
    public void SetInitialSpeed(FreeRouteController frc, float speed) { frc.routeData.initialSpeed = speed; }
    public void SetLoop(FreeRouteController frc, bool value) { frc.routeData.loop = value; }
    public void SetChased(FreeRouteController frc, bool value) { frc.routeData.chased = value; }
    public void SetLights(FreeRouteController frc, bool value) { SelectedNodeData(frc).Lights = value; }
    public void SetBackwards(FreeRouteController frc, bool value) { SelectedNodeData(frc).Backwards = value; }
    public void SetForceSpeedBool(FreeRouteController frc, bool value) { SelectedNodeData(frc).ForceVehicleSpeed = value; }
    public void SetForcedSpeed(FreeRouteController frc, float speed) { SelectedNodeData(frc).forcedSpeed = speed; }
    public void SetMaxSpeed(FreeRouteController frc, float speed) { SelectedNodeData(frc).MaxSpeed = speed; }
    public void SetAcceleration(FreeRouteController frc, float value) { SelectedNodeData(frc).AccelerationInms2 = value; }
    public void SetBrakeIntensity(FreeRouteController frc, float value) { SelectedNodeData(frc).BrakeIntensity = value; }
    public void SetPassive(FreeRouteController frc, bool value) { SelectedNodeData(frc).IsPasiveNode = value; }

    public void SetEntity(FreeRouteController frc, string prefabName) {
      frc._character.gameObject.name = prefabName;
      // Takes the first option with this prefab name and throws if none matches; a logsimVehicle
      // counts as not a vehicle.
      frc._character.type = settings.characterOptions.Values.First(option => option.Item1 == prefabName).Item2;
      frc._character.isVehicle = frc._character.type == AssetType.vehicle;
      frc._character.isLogsimVehicle = frc._character.type == AssetType.logsimVehicle;
    }

    public void SetSelectedDataAsPreviousNode() {
      NodesData nodes = GetSelectedRoute().routeData.nodes;
      // The selected node must not be the first. It gets a copy of the previous node's values but
      // keeps its own passive flag; the copy is a new record, so the two nodes stay separate.
      nodes[_selectedNode.Id] = nodes[_selectedNode.Id - 1] with { IsPasiveNode = nodes[_selectedNode.Id].IsPasiveNode };
    }

    public void UpdateMojoScriptsInManager(FreeRouteController frc, string code) {
      if (frc.routeData.Scripts.Count == 0) {
        // Route 3, for example, gets "route_3.mojo".
        frc.routeData.Scripts.Add(new MojoScript { FileName = $"route_{frc.routeData.id}.mojo" });
      }
      frc.routeData.Scripts[0].Code = code;
      _routeIdsWithMojoScripts[frc.routeData.id] = code;
    }

    #endregion

    #region Scene

    public void DeleteFreeRoute(FreeRouteController frc) {
      ClosePanel();
      routes.Remove(frc);
      // Destroying the route also removes its nodes and character, which are its children.
      Destroy(frc.gameObject);
      // Cleared so the selection helpers no longer refer to the deleted route.
      _selectedNode = null;
    }

    public void AllSelectedRouteNodesPartOfRenderPath() {
      GetSelectedRoute().nodeObjects.ForEach(node => node.partOfRenderPath = true);
    }

    public void SetRouteLineRendererEnabled(FreeRouteController frc, bool enabled) {
      frc.GetComponent<LineRenderer>().enabled = enabled;
    }

    public void ShowPopUp(string title, string content) {
      var popUp = new GameObject("PopUp");
      // Clicking the popup destroys it together with its labels.
      popUp.AddComponent<Button>().onClick.AddListener(() => Destroy(popUp));
      foreach (string text in new[] { title, content }) {
        var label = new GameObject(text).AddComponent<TextMeshProUGUI>();
        label.text = text;
        label.transform.parent = popUp.transform;
      }
    }

    #endregion
  }
}
