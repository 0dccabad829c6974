/*
 * Gives access to the main vehicle's rearview cameras through the vehicle service.
 */
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;

namespace GarralioZen.Services
{
    public interface IRearviewService
    {
        List<Camera> GetRearviewCameras();
    }

    public class RearviewService : IRearviewService
    {
        private readonly IVehicleService vehicleService;

        public RearviewService(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
        }

        public List<Camera> GetRearviewCameras()
        {
            // Returns whatever list the vehicle exposes; no copy is made here.
            return vehicleService.MainVehicle.RearviewCameras;
        }
    }
}
