/*
 * Data and scene types for free routes: route and node data, the character, clickable nodes, and a
 * controller that plays a character along its nodes. A node's Id is its index into both
 * routeData.nodes and nodeObjects, and the controller renumbers nodes after a deletion to keep it
 * that way.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RouteCreator {
  public enum AssetType { person, vehicle, ball, animal, logsimVehicle }

  public class MojoScript {
    public string FileName;
    public string Code;
  }

  /// <summary>
  /// A record class: copies made with 'with' are new objects, while plain references share and
  /// mutate the same node.
  /// </summary>
  public record NodeData {
    public bool Lights;
    public bool Backwards;
    public bool ForceVehicleSpeed;
    public float forcedSpeed;
    public float MaxSpeed;
    public float AccelerationInms2;
    public float BrakeIntensity;
    public bool IsPasiveNode;
  }

  public class NodesData : List<NodeData> {
    public int NodeCount => Count;
  }

  public class RouteData {
    public int id;
    public string name;
    public float initialSpeed;
    public bool loop;
    public bool chased;
    public List<MojoScript> Scripts = new List<MojoScript>();
    public NodesData nodes = new NodesData();
  }

  public class FreeRouteCharacter : MonoBehaviour {
    public AssetType type;
    public bool isVehicle;
    public bool isLogsimVehicle;
  }

  public class FreeRouteNode : MonoBehaviour {
    public int Id;
    public Vector3 pixelCoorsMousePosOnClick;
    public bool partOfRenderPath;

    public void SetNodeUIClickable(bool clickable) {
      GetComponent<Button>().interactable = clickable;
    }
  }

  public class FreeRouteController : MonoBehaviour {
    public RouteData routeData;
    public FreeRouteCharacter _character;
    public bool EditionStatus;
    public List<FreeRouteNode> nodeObjects = new List<FreeRouteNode>();

    private bool playing;
    private int targetNode;

    public void DeleteNode(FreeRouteNode node) {
      // Removes the data at the old index before renumbering; deleting Id 1 of four nodes
      // renumbers the rest to 0, 1 and 2.
      routeData.nodes.RemoveAt(node.Id);
      nodeObjects.Remove(node);
      for (int id = 0; id < nodeObjects.Count; id++) {
        nodeObjects[id].Id = id;
      }
    }

    public void SetCharacterInitPosAndRot() {
      _character.transform.localPosition = nodeObjects[0].transform.localPosition;
    }

    public void Play() {
      SetCharacterInitPosAndRot();
      // Starts from node 0 heading to node 1.
      targetNode = 1;
      playing = true;
    }

    public void Stop() {
      playing = false;
      SetCharacterInitPosAndRot();
    }

    // A frame of the editor's playback stands for one second: the character moves its node's speed in metres.
    private void Update() {
      if (!playing) {
        return;
      }
      // Speed comes from the node just left, wrapping around: with 4 nodes and target 0, node 3's
      // data is used.
      NodeData node = routeData.nodes[(targetNode + nodeObjects.Count - 1) % nodeObjects.Count];
      Vector3 target = nodeObjects[targetNode].transform.localPosition;
      // MoveTowards never passes the target, so the exact equality below is reached.
      _character.transform.localPosition = Vector3.MoveTowards(_character.transform.localPosition, target,
        node.ForceVehicleSpeed ? node.forcedSpeed : node.MaxSpeed);
      if (_character.transform.localPosition.Equals(target)) {
        // With 2 nodes and no loop, target 1 wraps to 0 and playback stops; with loop, the
        // character heads back to node 0.
        targetNode = (targetNode + 1) % nodeObjects.Count;
        playing = targetNode != 0 || routeData.loop;
      }
    }
  }
}
