using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    /// <summary>
    /// Implementor on a weapon cube: holds the cube's place on the machine's grid.
    /// </summary>
    internal class BaseWeaponImplementor : MonoBehaviour
    {
        public Byte3 gridPos;

        public void SetGridPos(Byte3 position)
        {
            gridPos = position;
        }
    }
}
