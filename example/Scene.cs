using System.Globalization;
using FENVENIA.PerformanceDebugger;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scene
{
    public static void Build()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        SceneManager.LoadScene("Simulator", LoadSceneMode.Single);
        SceneManager.LoadScene("PerformanceDebugger", LoadSceneMode.Additive);
        Display.displays = new[] { new Display(1920, 1080), new Display(1280, 720) };
        new GameObject("PerformanceDebugger").AddComponent<PerformanceDebuggerManager>();
    }
}
