/*
 * Exercises the route-editing panel through clicks and field settings on a scene holding two
 * routes, Convoy under route id 1 and Walker under route id 2. Manager and Resolve look their
 * objects up in the current scene on each call; Resolve goes through the SceneContext's Zenject
 * container. Panel lines in a frame are prefixed with "|", and "(locked)" marks a field that can't
 * be edited for the selected node. After the panel edits, the tests check the route and node data
 * left on the manager.
 */
using RouteCreator;
using TellaDor.Configuration;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Xunit;
using Zenject;

public class FreeRoutePanelTests : SceneTest
{
    private static TrainingManagerEditorFreeRouteManager Manager => Object.FindObjectOfType<TrainingManagerEditorFreeRouteManager>();
    private static T Resolve<T>() => Object.FindObjectOfType<SceneContext>().Container.Resolve<T>();

    [Fact]
    public void PanelOpensOnFirstInnerAndLastNodes()
    {
        // The first node opens the route view: route-wide fields are editable, speeds show in
        // km/h, and forced speed and passive are locked.
        string frame = Run("click Convoy node 0");
        Assert.Contains("| Manage route\n| Convoy\n", frame);
        Assert.Contains("| entitytypeDropdown: Vehicle (Person | Vehicle | Ball | Animal)\n", frame);
        Assert.Contains("| entityDropdown: Truck (Sedan | Truck | Forklift)\n", frame);
        Assert.Contains("| initialSpeedInputField: 36\n| Max speed (km/h)\n| maxSpeedInputField: 72\n", frame);
        Assert.Contains("| forcedSpeedInputField: 0 (locked)", frame);
        Assert.Contains("| passiveToggle: [ ] (locked)", frame);

        // An inner node switches to the node view, locking route-wide fields and unlocking
        // passive.
        frame = Run("click Convoy node 1");
        Assert.Contains("| Entity node\n", frame);
        Assert.Contains("| routeNameInputField: Convoy (locked)", frame);
        Assert.Contains("| initialSpeedInputField: 36 (locked)", frame);
        Assert.Contains("| loopToggle: [ ] (locked)", frame);
        Assert.Contains("| passiveToggle: [ ]\n", frame);

        // Walker has two nodes, so node 1 is its last node and shows the route view again, with
        // loop editable.
        frame = Run("click Walker node 1");
        Assert.Contains("| Manage route\n| Walker\n", frame);
        Assert.Contains("| lightsToggle: [ ] (locked)", frame);
        Assert.Contains("| loopToggle: [ ]\n", frame);

        ((JsonConfiguration)Resolve<IConfiguration>()).TMBaseProduct = "LOGSIM";
        Assert.Contains("| entitytypeDropdown: Person (Person | Vehicle)\n", Run("click Walker node 0"));
    }

    [Fact]
    public void PanelEditsTheRoute()
    {
        // Speeds are typed in km/h and stored in m/s: 54 becomes 15 and 18 becomes 5; both 1.5 and
        // 2,5 are read as decimals, and the 12 typed for brake intensity comes out as 10.
        Run("click Walker node 1", "set entitytypeDropdown Vehicle", "set entityDropdown Forklift", "click lightsToggle", "click backwardsToggle",
            "set maxSpeedInputField 54", "set accelerationInputField 1.5", "set brakeIntensityInputField 12", "click loopToggle", "click chasedToggle");
        // Blanking max speed leaves 20 m/s on the first node, shown as 72 km/h; the forced 90 km/h
        // is stored as 25.
        Run("click Walker node 0", "set routeNameInputField Stroller", "set initialSpeedInputField 18", "set accelerationInputField 2,5",
            "click brakeIntensityMinusButton", "set maxSpeedInputField ", "click forceSpeedToggle", "set forcedSpeedInputField 90");
        RouteData route = Manager.GetFrcFromRouteId(2).routeData;
        NodeData first = route.nodes[0], last = route.nodes[1];
        Assert.Equal(("Stroller", 5f, true, true), (route.name, route.initialSpeed, route.loop, route.chased));
        Assert.Equal("Logsim_Forklift", Manager.GetFrcFromRouteId(2)._character.name);
        Assert.Equal((true, true, 1.5f, 10f), (last.Lights, last.Backwards, last.AccelerationInms2, last.BrakeIntensity));
        Assert.Equal(15f, last.MaxSpeed, 0.001f);
        Assert.Equal((2.5f, 4f, 20f, true), (first.AccelerationInms2, first.BrakeIntensity, first.MaxSpeed, first.ForceVehicleSpeed));
        Assert.Equal(25f, first.forcedSpeed, 0.001f);

        // Ticking passive makes the last node equal to the first node apart from the passive flag,
        // so its own brake value and the plus click are dropped, and the panel shows the copied 72
        // and 4 as locked.
        string frame = Run("click Walker node 1", "click brakeIntensityPlusButton", "click passiveToggle");
        Assert.Equal(first with { IsPasiveNode = true }, route.nodes[1]);
        Assert.Contains("| maxSpeedInputField: 72 (locked)", frame);
        Assert.Contains("| brakeIntensityInputField: 4 (locked)", frame);
    }

    [Fact]
    public void PanelDeletesNodesAndRoutes()
    {
        // Walker has only two nodes, so deleting one is refused with a popup and the count stays
        // 2.
        string frame = Run("click Walker node 1", "click deleteNodeButton");
        Assert.Contains("| [PopUp]\n| Not available\n| A route needs at least two nodes\n", frame);
        Assert.Equal(2, Manager.GetFrcFromRouteId(2).routeData.nodes.NodeCount);

        // Deleting Convoy's first node leaves three nodes and closes the panel, and the truck is
        // then drawn at (900, 800, 0).
        frame = Run("click Convoy node 0", "click deleteNodeButton", "");
        Assert.DoesNotContain("[Convoy node 0]", frame);
        Assert.DoesNotContain("FreeRoutePanel", frame);
        Assert.Contains("renderer Vehicle_Truck on at (900, 800, 0)", frame);
        Assert.Equal(3, Manager.GetFrcFromRouteId(1).routeData.nodes.NodeCount);

        // Deleting the route removes it from the manager and clears the route under edit.
        frame = Run("click Convoy node 2", "click deleteRouteButton", "");
        Assert.DoesNotContain("Convoy", frame);
        Assert.Null(Manager.GetFrcFromRouteId(1));
        Assert.Null(Manager.GetUnderEditModeRoute());
    }

    [Fact]
    public void PanelPlaysCopiesMovesAndStaysOnScreen()
    {
        // The panel is at x 1700 and its inner Panel is offset to local x -300, the shift this
        // test takes as keeping it on screen.
        string frame = Run("click Convoy node 3");
        Assert.Contains("| FreeRoutePanel at (1700, 200, 0)\n| Panel at (-300, 200, 0)", frame);
        Assert.Contains("clipboard: Convoy", Run("click copyNameButton"));
        // Moving locks the node button and puts the gizmo renderer at the node's position.
        frame = Run("click moveGizmoButton");
        Assert.Contains("| [Convoy node 3] (locked)", frame);
        Assert.Contains("renderer MoveGizmo on at (1700, 200, 0)", frame);

        // Playing hides the route line and moves the truck from 200 to 260 over the frames run;
        // Stop brings back both the line and the start position.
        frame = Run("click Convoy node 0", "click playButton", "", "");
        Assert.Contains("renderer Convoy off", frame);
        Assert.Contains("renderer Vehicle_Truck on at (260, 800, 0)", frame);
        frame = Run("click stopButton");
        Assert.Contains("renderer Convoy on", frame);
        Assert.Contains("renderer Vehicle_Truck on at (200, 800, 0)", frame);
    }

    [Fact]
    public void PanelValidatesTheScriptAndUpdatesOrQueuesItOnClose()
    {
        // The validation result appears one frame after the click, and unbalanced brackets or
        // quotes are reported.
        Assert.Contains("| scriptTab: on start { say(\"go\") }", Run("click Convoy node 0", "", "click validateButton"));
        Assert.Contains("| convoy.mojo: OK", Run(""));
        Assert.Contains("| convoy.mojo: brackets or quotes not closed", Run("set scriptTab run [ 'a) ]", "click validateButton", ""));

        // Leaving the node stores the script text under route id 1 even though it failed
        // validation; clearing it and leaving again queues convoy.mojo for removal and drops the
        // entry.
        Run("click Convoy node 1");
        Assert.Equal("run [ 'a) ]", Manager._routeIdsWithMojoScripts[1]);
        Assert.Contains("Script convoy.mojo queued for removal", Run("", "set scriptTab ", "click Walker node 0"));
        Assert.Equal(new[] { "convoy.mojo" }, Resolve<TrainingManagerEditorGlobalService>().ScriptsToRemove);
        Assert.False(Manager._routeIdsWithMojoScripts.ContainsKey(1));
    }
}
