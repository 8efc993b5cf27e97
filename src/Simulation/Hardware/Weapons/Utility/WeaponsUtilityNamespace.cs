// The namespace of the weapons' utilities, which TargetLockTracker imports; none of its classes
// are used by the files here.
namespace Simulation.Hardware.Weapons.Utility
{
}
