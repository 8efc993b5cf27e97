using UnityEngine;

namespace Simulation.Hardware.Weapons.RocketLauncher
{
    /// <summary>
    /// A pooled rocket, flown and swept as a laser's straight shot; beside that it keeps the
    /// lock-on data of the charged shot that fired it (shooter, target player and machine, full
    /// lock, target cube). A rocket fired with the full lock turns toward the locked cube of the
    /// locked machine as it flies, at the turn rates of its launcher (IBodyHandle): it starts at the
    /// initial rate, which grows by the acceleration each second up to the greatest rate.
    /// </summary>
    internal sealed class RocketLauncherProjectileMonoBehaviour : LaserProjectileMonoBehaviour
    {
        internal MotionData lockData;

        // The locked machine's body, which the launch engine gives a rocket fired with the full lock.
        internal Rigidbody lockedBody;

        IBodyHandle launcher;
        float turnRate;

        public override void SetGenericProjectileParamaters(VehicleNode3 node, Vector3 origin, Vector3 launchDirection, Vector3 target)
        {
            base.SetGenericProjectileParamaters(node, origin, launchDirection, target);
            launcher = ((SpawnInfo)node).spawnPoint;
            turnRate = launcher.initialRotationSpeedRad;
            lockedBody = null;
        }

        public void SetProjectileParamaters(MotionData data)
        {
            lockData = data;
        }

        // The flight is the start plus the velocity times the time since launch (the projectile tick
        // engine's): the velocity turned, the start is moved so that the rocket stays where it is,
        // and its distance from the start stays the length flown.
        void FixedUpdate()
        {
            if (lockedBody == null || !GetIsOn())
                return;

            float delta = UnityEngine.Time.deltaTime;
            turnRate = Mathf.Min(turnRate + launcher.maxRotationAccelerationRad * delta, launcher.maxRotationSpeedRad);
            float elapsed = UnityEngine.Time.timeSinceLevelLoad - GetRangeMax();
            Vector3 velocity = GetControlPosition();
            Vector3 position = GetStartPosition() + velocity * elapsed;
            Vector3 cube = lockedBody.position + lockedBody.rotation * TargetGridMath.ToWorldPosition(lockData.Direction, TargetType.Player);
            Quaternion heading = Quaternion.RotateTowards(Quaternion.LookRotation(velocity), Quaternion.LookRotation(cube - position), turnRate * delta * Mathf.Rad2Deg);
            velocity = heading * Vector3.forward * velocity.magnitude;
            SetControlPosition(velocity);
            SetStartPosition(position - velocity * elapsed);
            transform.rotation = heading;
        }
    }
}
