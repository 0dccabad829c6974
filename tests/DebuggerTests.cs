/*
 * Drives the debugger windows through scripted frames and checks the text each frame prints. Every
 * test class derives from SceneTest, whose constructor moves into a fresh temporary directory and
 * rebuilds the scene before any test step runs. Run passes each line to PlayerLoop.RunFrame in
 * order and keeps only the last frame's output, so many calls end with an empty line to let one
 * more frame draw the result of the last click. Parallel runs are turned off because the tests
 * share the process-wide current directory and the static scene.
 */
using System.IO;
using FENVENIA.PerformanceDebugger.Utils;
using FENVENIA.PerformanceDebugger.Windows;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected SceneTest()
    {
        // The directory must change before Scene.Build, because the build reads saved layouts from
        // the current directory, as the save test shows when it rebuilds the scene and gets its
        // windows back.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        Scene.Build();
    }

    public static string Run(params string[] lines)
    {
        // With no lines this returns null, since only the last frame's text is kept.
        string frame = null;
        foreach (string line in lines) { frame = PlayerLoop.RunFrame(line); }
        return frame;
    }
}

public class DebuggerTests : SceneTest
{
    [Fact]
    public void EachWindowOpensFromTheMenuAndCloses()
    {
        foreach (WindowsID.Id id in WindowsID.AllIds())
        {
            // A window's title shows only on the frame after its Open click, hence the trailing
            // empty line in each Run.
            string title = $"= {WindowsID.WindowType(id).Name} =";
            Assert.Contains(title, Run($"click Open {id}", ""));
            Assert.Contains($"[Close {id}]", Run(""));
            Assert.DoesNotContain(title, Run($"click Close {id}", ""));
        }
    }

    [Fact]
    public void RenderSettingsShowsFogAndSwitchesIt()
    {
        string frame = Run("click Open RenderSettings", "", "");
        Assert.DoesNotContain("Fog density", frame);
        // The ▶ click unfolds the fog details that were hidden on open; printed numbers use a
        // comma decimal separator, as in 0,01.
        frame = Run("click ▶", "click Disable", "");
        Assert.Contains("Fog enabled: False", frame);
        Assert.Contains("Fog density: 0,01", frame);
        Assert.Contains("Fog end distance: 300", Run("click Enable", ""));
        Assert.True(RenderSettings.fog);
    }

    [Fact]
    public void ResolutionIsTypedAndSetWithFullScreen()
    {
        bool fullScreen = Screen.fullScreen;
        string frame = Run("click Open Resolution", "");
        Assert.Contains("{1: 1920}", frame);
        Assert.Contains("{4: 720}", frame);
        // Typing an empty value into field 2 still leaves the Set Resolution button on the frame.
        Assert.Contains("[Set Resolution]", Run("type 2 "));
        // Field 1 is the first display's width and field 4 the second display's height, as the
        // asserts on displays[0] and displays[1] show; FullScreen toggles, so the expected flag is
        // the negation of the one read first.
        Run("type 1 1600", "type 4 600", "click FullScreen", "click Set Resolution");
        Assert.Equal(1600, Display.displays[0].renderingWidth);
        Assert.Equal(600, Display.displays[1].renderingHeight);
        Assert.Equal(!fullScreen, Screen.fullScreen);
        // Reopening fills the fields from the displays again: 1600 is kept, untouched field 2
        // still reads 1080, and the checkbox mark follows the toggled flag.
        frame = Run("click Close Resolution", "click Open Resolution", "");
        Assert.Contains("{1: 1600}", frame);
        Assert.Contains("{2: 1080}", frame);
        Assert.Contains($"[{(fullScreen ? " " : "x")}] FullScreen", frame);
    }

    [Fact]
    public void ScenesListsTheLoadedScenes()
    {
        string frame = Run("click Open Scenes", "");
        Assert.Contains("-> Simulator\n", frame);
        Assert.Contains("-> PerformanceDebugger\n", frame);
    }

    [Fact]
    public void SaveWritesTickedWindowsAndTheLayoutThatTheNextStartReopens()
    {
        // Clicking Scenes in the Save window unticks it and field 5 sets the prefix mine, so only
        // the Resolution window's rectangle is written, to mine_ResolutionWindow.json.
        Run("click Open Resolution", "click Open Scenes", "click Open Save", "", "click Scenes", "type 5 mine", "click Save!");
        Assert.Equal("{\"x\":220,\"y\":20,\"width\":200,\"height\":500}", File.ReadAllText("mine_ResolutionWindow.json"));
        Assert.False(File.Exists("mine_ScenesWindow.json"));
        Assert.False(File.Exists("mine_SaveWindow.json"));

        Run("click Save Layout");
        // After Save Layout, rebuilding the scene reopens Scenes, Save and Resolution with its
        // saved rectangle, while RenderSettings, never opened, stays absent.
        Scene.Build();
        string frame = Run("", "");
        Assert.Contains("= ScenesWindow =", frame);
        Assert.Contains("= SaveWindow =", frame);
        Assert.Equal(new Rect(220, 20, 200, 500), Object.FindObjectOfType<ResolutionWindow>().windowPosition);
        Assert.Null(Object.FindObjectOfType<RenderSettingsWindow>());
    }
}
