namespace Simulation.Hardware.Weapons.RocketLauncher
{
    /// <summary>
    /// A pooled rocket, flown and swept as a laser's straight shot; beside that it keeps the
    /// lock-on data of the charged shot that fired it (shooter, target player and machine, full
    /// lock, target cube).
    /// </summary>
    internal sealed class RocketLauncherProjectileMonoBehaviour : LaserProjectileMonoBehaviour
    {
        internal MotionData lockData;

        public void SetProjectileParamaters(MotionData data)
        {
            lockData = data;
        }
    }
}
