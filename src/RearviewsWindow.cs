/*
 * Debug window for the rearview cameras given by the rearview service. It lets the user switch all
 * of them on or off, switch the frame rate service's camera handling, edit each camera's clip
 * planes and open a layer view for one camera. DoStart adds a LayersWindow to the same GameObject
 * and copies each camera's near and far planes into arrays indexed like allCameras; edits wait
 * there until Set writes them back. cameraLayersInUse names the one camera whose layers are shown,
 * and DoOnGUI draws the LayersWindow only while it is set.
 */
using System;
using System.Collections.Generic;
using GarralioZen.Services;
using GarralioZen.Services.Registry;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class RearviewsWindow : BaseWindow
    {
        #region Private Fields

        [Inject]
        private IFrameRateService frameRateService;
        
        [Inject]
        private IRearviewService rearviewService;

        Vector2 size = new Vector2(250, 350);
        Vector2 scroll = Vector2.zero;

        /// <summary>
        /// The camera whose layers are shown in layersWindow, or null when none; only one can be
        /// open at a time.
        /// </summary>
        Camera cameraLayersInUse;

        private LayersWindow layersWindow;

        private List<Camera> allCameras;
        /// <summary>
        /// Pending clip plane edits, one per camera at the same index as allCameras; they only
        /// reach the camera when Set is pressed.
        /// </summary>
        private float[] nearClipPlane;
        private float[] farClipPlane;
        #endregion

        #region Unity methods

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            layersWindow = gameObject.AddComponent<LayersWindow>();

            // Read once here, because the clip plane arrays below are sized from this count.
            allCameras = rearviewService.GetRearviewCameras();

            nearClipPlane = new float[allCameras.Count];
            farClipPlane = new float[allCameras.Count];

            for (int i = 0; i < allCameras.Count; i++)
            {
                nearClipPlane[i] = allCameras[i].nearClipPlane;
                farClipPlane[i] = allCameras[i].farClipPlane;
            }
        }

        protected override void DoOnGUI()
        {
            // Unity's Camera converts to false when null, so the layer window is drawn only while
            // a camera is selected; its id is offset by 101 from this window's index.
            if (cameraLayersInUse)
                layersWindow.Show(windowPosition, windowIndex + 101);
        }

        protected override void PrintWindow()
        {
            // With either service missing the window shows only this label and draws no controls.
            if (frameRateService == null ||
                rearviewService == null)
            {
                GUILayout.Label("Services Not Found");
                return;
            }
            
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Enable FrameRateService"))
            {
                frameRateService.EnableCameras(true);
            }

            if (GUILayout.Button("Disable FrameRateService"))
            {
                frameRateService.EnableCameras(false);
            }
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Enable Cameras"))
            {
                EnableRearviewCameras(true);
            }

            if (GUILayout.Button("Disable Cameras"))
            {
                EnableRearviewCameras(false);
            }
            GUILayout.EndHorizontal();

            scroll = GUILayout.BeginScrollView(scroll);
            
            for (int i = 0; i < allCameras.Count; i++)
            {
                GUILayout.BeginVertical(GUI.skin.box);
                GUILayout.BeginHorizontal();
                GUILayout.Label(allCameras[i].name);
                string layerText = "Layers " + (IsThisCameraLayersOpen(i) ? "<<" : ">>");
                if (GUILayout.Button(layerText))
                {
                    SwapCamera(i);
                }

                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label($"ClipPlanes: Near: {allCameras[i].nearClipPlane} Far: {allCameras[i].farClipPlane}");
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();

                GUILayout.Label("Near: ");
                // The text area shows the stored value every frame, so text that does not parse as
                // a float is dropped and the field falls back to the last valid number.
                if (Single.TryParse(GUILayout.TextArea(nearClipPlane[i].ToString()), out float near))
                {
                    nearClipPlane[i] = near;
                }

                GUILayout.Label("Far: ");
                if (Single.TryParse(GUILayout.TextArea(farClipPlane[i].ToString()), out float far))
                {
                    farClipPlane[i] = far;
                }

                // Near and far are applied together from the pending arrays, not from the text
                // being typed.
                if (GUILayout.Button("Set", GUILayout.Width(30)))
                {
                    allCameras[i].nearClipPlane = nearClipPlane[i];
                    allCameras[i].farClipPlane = farClipPlane[i];
                }

                GUILayout.EndHorizontal();

                GUILayout.EndVertical();
            }

            GUILayout.EndScrollView();
        }

        #endregion

        #region private methods

        private void EnableRearviewCameras(bool enable)
        {
            foreach (Camera camera in allCameras)
            {
                camera.enabled = enable;
            }
        }

        private bool IsThisCameraLayersOpen(int index)
        {
            return allCameras[index] == cameraLayersInUse;
        }

        /// <summary>
        /// Pressing the button of the open camera closes the view; any other camera replaces it,
        /// e.g. with camera 0 open, pressing camera 2 shows camera 2's layers.
        /// </summary>
        private void SwapCamera(int index)
        {
            if (IsThisCameraLayersOpen(index))
            {
                CloseLayersWindow();
                return;
            }

            cameraLayersInUse = allCameras[index];

            layersWindow.SetCamera(cameraLayersInUse);
        }

        /// <summary>
        /// Clears the field and passes null to the LayersWindow so both agree that no camera is
        /// selected.
        /// </summary>
        private void CloseLayersWindow()
        {
            cameraLayersInUse = null;
            layersWindow.SetCamera(cameraLayersInUse);
        }

        #endregion
    }
}
