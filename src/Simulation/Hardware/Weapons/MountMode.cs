/*
 * Two mounting orientations, vertical at 0 and horizontal at 1.
 */
namespace Simulation.Hardware.Weapons
{
    public enum MountMode
    {
        MountVertical,
        MountHorizontal,
    }
}
