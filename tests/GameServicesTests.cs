/*
 * Tests the game-service debug windows in a rebuilt scene by setting Rewired actions and reading
 * back the printed frames. SetAction finds the mapped action with the given id and sets an axis
 * value on the shared OnGUIControllerForRewired, while the Ignition button goes through that
 * controller's bool overload. Windows are opened and edited with clicks, slides and typed fields,
 * and each check reads a frame drawn after the change.
 */
using System.Linq;
using Rewired;
using StatesLibrary.ImplementationAchlys;
using UnityEngine;
using Xunit;

public class GameServicesTests : SceneTest
{
    private static void SetAction(int id, float value)
    {
        // Single throws unless exactly one mapped action has the id.
        OnGUIControllerForRewired.Instance.SetAction(ReInput.mapping.Actions.Single(a => a.id == id), value);
    }

    [Fact]
    public void RG31IgnitionShowsTheInputsSetFromTheRewiredWindow()
    {
        Run("click Open RG31Ignition", "click Open RewiredInput", "");
        Assert.Contains("IgnitionStatus Off", Run(""));
        // Each Edit Value#n click picks a row in the Rewired window and the following slide sets
        // it; the 0,8 shows as NeutralEngaged 0,80.
        Run("click Edit Value#5", "slide 1", "click Edit Value#4", "slide 1", "click Edit Value#3", "slide 1");
        Run("click Edit Value#2", "slide 1", "click Edit Value#1", "slide 0,8", "click Edit Value#6", "click Ignition");
        string frame = Run("");
        Assert.Contains("NeutralEngaged 0,80", frame);
        Assert.Contains("IgnitionButton 1,00", frame);
        Assert.Contains("IgnitionStatus Started", frame);
    }

    [Fact]
    public void IgnitionStartsOnlyPoweredWithHandBrakeAndNeutralAndStopsWithThePower()
    {
        var controller = OnGUIControllerForRewired.Instance;
        Run("click Open RG31Ignition", "click Open RewiredInput", "");
        // With ignition held, hand brake, neutral and both batteries still give Off until the
        // dashboard is powered.
        controller.SetAction(ReInput.mapping.Actions.Single(a => a.id == RewiredActions.Ignition), true);
        SetAction(RewiredActions.HandBrake, 1);
        SetAction(RewiredActions.Neutral, 1);
        SetAction(RewiredActions.Battery1, 1);
        SetAction(RewiredActions.Battery2, 1);
        Assert.Contains("IgnitionStatus Off", Run(""));
        // Dashboard on with neutral released gives Ready; engaging neutral then starts the engine.
        SetAction(RewiredActions.Dashboard, 1);
        SetAction(RewiredActions.Neutral, 0);
        Assert.Contains("IgnitionStatus Ready", Run(""));
        SetAction(RewiredActions.Neutral, 1);
        Assert.Contains("IgnitionStatus Started", Run(""));
        // Releasing ignition keeps the engine Started, and dropping one battery turns it Off.
        controller.SetAction(ReInput.mapping.Actions.Single(a => a.id == RewiredActions.Ignition), false);
        Assert.Contains("IgnitionStatus Started", Run(""));
        SetAction(RewiredActions.Battery2, 0);
        Assert.Contains("IgnitionStatus Off", Run(""));
    }

    [Fact]
    public void RearviewsSwitchCamerasSetClipPlanesAndLayers()
    {
        // Near 0,3 and far 1000 are the Camera property defaults.
        Assert.Contains("ClipPlanes: Near: 0,3 Far: 1000", Run("click Open Rearviews", ""));
        // Disabling FrameRateService turns off the minimap and rearview cameras, while disabling
        // Cameras turns off only the rearviews and leaves the main and minimap cameras on.
        string frame = Run("click Disable FrameRateService");
        Assert.Contains("camera MinimapCamera off", frame);
        Assert.Contains("camera RearviewLeft off", frame);
        frame = Run("click Enable FrameRateService", "click Disable Cameras");
        Assert.Contains("camera MinimapCamera on", frame);
        Assert.Contains("camera RearviewRight off", frame);
        Assert.Contains("camera MainCamera on", frame);
        Assert.Contains("camera RearviewRight on", Run("click Enable Cameras"));

        // The malformed 0,5x still leaves Set shown; after 500 in field 2 and Set, far becomes 500
        // while near stays 0,3.
        Assert.Contains("[Set]", Run("type 1 0,5x"));
        Assert.Contains("ClipPlanes: Near: 0,3 Far: 500", Run("type 2 500", "click Set", ""));
        // Layers >>#2 opens the second rearview, stored at index 1 of RearviewCameras; Water is
        // layer 4, so unticking it clears bit 16 from the all-bits mask -1, and a second click
        // sets it back.
        Assert.Contains("= Layers RearviewRight =", Run("click Layers >>#2", ""));
        Assert.Contains("[ ] Water", Run("click Water", ""));
        Camera camera = Object.FindObjectOfType<VehicleDynamics.Vehicle>().RearviewCameras[1];
        Assert.Equal(~(1 << 4), camera.cullingMask);
        Run("click Water");
        Assert.Equal(-1, camera.cullingMask);
        Assert.DoesNotContain("= Layers", Run("click Layers <<", ""));
    }

    [Fact]
    public void RegistryListsTheThreeRegistries()
    {
        // The three registries are printed one after another, each entry indented under its
        // heading.
        string frame = Run("click Open Registry", "");
        Assert.Contains("Network\n  RG31\n  Replay\n  RG31\n  MainCamera\n  Training Manager\n  MinimapCamera\n", frame);
    }

    [Fact]
    public void RewiredInputEditsValuesThatBothSourcesReadUntilTheWindowCloses()
    {
        string frame = Run("click Open RewiredInput", "");
        Assert.Contains("(*) Rewired Raw", frame);
        Assert.Contains("Battery1: 0,00", frame);
        Assert.Contains("Ignition: False", frame);
        // Value#5 is set to -0,5 and confirmed, Ignition is ticked, and the source switches to
        // InputService, which reads the same values as Rewired Raw.
        Run("click Edit Value#5", "slide -0,5", "click OK", "click Edit Value#6", "click Ignition", "click InputService");
        frame = Run("");
        Assert.Contains("(*) InputService", frame);
        Assert.Contains("Battery1: -0,50", frame);
        Assert.Contains("[x] Ignition", frame);
        Assert.Contains("Battery1: -0,50", Run("click Rewired Raw", ""));

        // Closing the window resets the player's axis to 0 and the button to false.
        Run("click Close RewiredInput", "");
        Assert.Equal(0f, ReInput.players.GetPlayer("Player0").GetAxis(RewiredActions.Battery1));
        Assert.False(ReInput.players.GetPlayer("Player0").GetButton(RewiredActions.Ignition));
    }

    [Fact]
    public void SpecialScreensShowAndHide()
    {
        Run("click Open SpecialScreen", "", "click Show Loading", "click Show Black");
        // On the frame of the Hide Loading click the loading screen is still drawn; it is gone on
        // the next frame while the black screen stays.
        string frame = Run("click Hide Loading");
        Assert.Contains("Loading screen at (400, 400, 400, 400)", frame);
        Assert.Contains("Black screen at", frame);
        frame = Run("");
        Assert.DoesNotContain("Loading screen", frame);
        Assert.Contains("Black screen at", frame);
    }
}
