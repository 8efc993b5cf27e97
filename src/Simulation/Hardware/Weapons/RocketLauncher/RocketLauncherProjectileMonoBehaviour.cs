namespace Simulation.Hardware.Weapons.RocketLauncher
{
    /// <summary>
    /// A pooled rocket; beside what every projectile gets, it keeps the lock-on data of the charged
    /// shot that fired it (shooter, target player and machine, full lock, target cube).
    /// </summary>
    internal sealed class RocketLauncherProjectileMonoBehaviour : BaseProjectileMonoBehaviour
    {
        internal MotionData lockData;

        public void SetProjectileParamaters(MotionData data)
        {
            lockData = data;
        }
    }
}
