/*
 * Exposes one vehicle, set once in the constructor, through an interface; the vehicle holds its
 * dynamics and its rear-view cameras, and the dynamics looks up components on its own game object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics
{
    public interface IVehicleService
    {
        Vehicle MainVehicle { get; }
    }

    public class VehicleService : IVehicleService
    {
        public Vehicle MainVehicle { get; }

        public VehicleService(Vehicle mainVehicle)
        {
            MainVehicle = mainVehicle;
        }
    }

    public class Vehicle : MonoBehaviour
    {
        public Dynamics Dynamics;
        public List<Camera> RearviewCameras = new List<Camera>();
    }

    public class Dynamics : MonoBehaviour
    {
        public T GetInteriorComponent<T>()
        {
            return GetComponent<T>();
        }
    }
}
