/*
 * Returns the mount mode, with no way to set it.
 */
using Simulation.Hardware.Weapons;

interface IMountModeProvider
{
    MountMode GetMountMode();
}
