/*
 * Holds a reference to the GameObject used as an audio owner. Initialise sets it, and it stays
 * null until then.
 */
using Simulation.SubSystems.Pathing;
using Simulation.Turrets;
using Svelto.ECS;
using Svelto.ECS.Hybrid;
using UnityEngine;
using Fabric;
using Simulation.Systems.Audio;

namespace Simulation.Hardware.Movement
{
    class AudioGameObjectComponentImplementor : MonoBehaviour, IAudioOwner
    {
        public GameObject audioGO
        {
            get
            {
                return _audioObj;
            }
        }

        GameObject _audioObj;
        public void Initialise(GameObject mechObject)
        {
            // Searches mechObject and its children for a MachineCenter. If none is found the
            // lookup gives null and reading gameObject throws.
            _audioObj = mechObject.GetComponentInChildren<MachineCenter>().gameObject;
        }
    }
}
