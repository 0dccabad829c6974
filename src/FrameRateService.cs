/*
 * Switches a fixed list of cameras on or off together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarralioZen.Services
{
    public interface IFrameRateService
    {
        void EnableCameras(bool enable);
    }

    public class FrameRateService : IFrameRateService
    {
        private readonly List<Camera> cameras;

        public FrameRateService(List<Camera> cameras)
        {
            this.cameras = cameras;
        }

        public void EnableCameras(bool enable)
        {
            // Uses the list passed in, so cameras added to it later are switched as well.
            cameras.ForEach(camera => camera.enabled = enable);
        }
    }
}
