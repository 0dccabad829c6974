/*
 * Holds three lists of scene objects grouped by purpose, filled by the scene setup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarralioZen.Services.Registry
{
    /// <summary>
    /// Declares no members; callers cast to RegistryService to reach the lists.
    /// </summary>
    public interface IRegistryService
    {
    }

    public class RegistryService : IRegistryService
    {
        public List<GameObject> NetworkRegistry { get; } = new List<GameObject>();
        public List<GameObject> ReplayRegistry { get; } = new List<GameObject>();
        public List<GameObject> TrainingManagerRegistry { get; } = new List<GameObject>();
    }
}
