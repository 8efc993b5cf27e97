/*
 * Eleven crosshair styles, implicitly numbered from Normal at 0 to Mortar at 10.
 */
namespace Simulation.Hardware.Weapons
{
    public enum CrosshairType
    {
        Normal,
        Plasma,
        Rail,
        Nano,
        Aeroflak,
        Tesla,
        RocketLauncher,
        Seeker,
        IonDistorter,
        Chaingun,
        Mortar,
    }
}
