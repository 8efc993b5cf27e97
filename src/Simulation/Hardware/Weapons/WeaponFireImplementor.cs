/*
 * Gives a weapon's shot engines one component whose dispatchers, counters and aim values they all
 * share. Every dispatcher is built on its first read and then kept, so engines reading the same
 * property get the same instance, with this object passed as owner where the constructor takes
 * one. Dispatching shotIsGoingToBeFired also dispatches the PositionChanged dispatcher with the
 * same id. Listeners there can read, through GetPosition, whichever direction SetShotDirection or
 * SetPosition stored last. Many getters return fixed values and their setters store nothing. Only
 * progress, step, elapsed, active, aimRotation, aimTarget and the auto-properties keep what is
 * written.
 */
using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    /// <summary>
    /// Implementor of a weapon's shot: the signals that it may fire and is firing, the direction of
    /// its shot, which it fires along when the shot goes (FireSource's change), its aim, and the
    /// events of its hits.
    /// </summary>
    internal sealed class WeaponFireImplementor : MonoBehaviour, Emitter, IShotDirectionComponent, FireSource, IShotBlockedComponent, IProgressTracker, WheelData2,
        HitEvents, IIntEvents, IReceiver, IRecoilSource, ICameraShakeSource, IFiringAudio, AbilityComponent, ClanModel, IIntCounters, CameraDataNode, IAimController
    {
        /// <summary>
        /// These fields stay null until their accessor first runs, so reach them through the
        /// accessors rather than directly.
        /// </summary>
        Dispatcher<Emitter, int> readyToFire, goingToBeFired;
        Dispatcher<FireSource, int> fired;
        Dispatcher<IShotBlockedComponent, int> blocked;
        Dispatcher<IProgressTracker, int> progressed;
        Dispatcher<int> selected;
        Dispatcher<HitEvents, SpawnDescriptor>[] hits;
        Dispatcher<IIntEvents, int>[] shots;
        /// <summary>
        /// One vector sits behind both SetShotDirection and SetPosition, so the second call
        /// overwrites the first.
        /// </summary>
        Vector3 shotDirection;

        /// <summary>
        /// The ?? assignment creates the dispatcher once, and every later read returns that same
        /// instance.
        /// </summary>
        public Dispatcher<Emitter, int> shotIsReadyToFire { get { return readyToFire ?? (readyToFire = new Dispatcher<Emitter, int>(this)); } }

        public Dispatcher<Emitter, int> shotIsGoingToBeFired
        {
            get
            {
                if (goingToBeFired == null)
                {
                    // The shot goes along the direction last set, as the fire event of its source.
                    goingToBeFired = new Dispatcher<Emitter, int>(this);
                    // The lambda calls PositionChanged each time, so the fired dispatcher is
                    // created here if nothing has read it yet, and the shot's id is passed through
                    // unchanged.
                    goingToBeFired.subscribers += (emitter, id) => PositionChanged().Dispatch(ref id);
                }
                return goingToBeFired;
            }
        }

        public float lastFireTime { get; set; }
        public bool justFired { get; set; }
        public void SetShotDirection(Vector3 direction) { shotDirection = direction; }
        public Vector3 GetPosition() { return shotDirection; }
        public void SetPosition(Vector3 position) { shotDirection = position; }
        /// <summary>
        /// Shares the fired field with the forwarding handler on shotIsGoingToBeFired, so
        /// subscribing here catches every shot that goes out.
        /// </summary>
        public Dispatcher<FireSource, int> PositionChanged() { return fired ?? (fired = new Dispatcher<FireSource, int>(this)); }
        public Dispatcher<IShotBlockedComponent, int> GetShotBlockedDispatcher() { return blocked ?? (blocked = new Dispatcher<IShotBlockedComponent, int>(this)); }
        public Dispatcher<IProgressTracker, int> GetProgressDispatcher() { return progressed ?? (progressed = new Dispatcher<IProgressTracker, int>(this)); }
        public float GetProgress() { return progress; }
        public void SetProgress(float value) { progress = value; }
        public int GetStep() { return step; }
        public void SetStep(int value) { step = value; }
        public float GetElapsed() { return elapsed; }
        public void SetElapsed(float value) { elapsed = value; }
        /// <summary>
        /// Unlike the other dispatchers, this one is built without an owner argument.
        /// </summary>
        public Dispatcher<int> GetEvent() { return selected ?? (selected = new Dispatcher<int>()); }
        Dispatcher<HitEvents, SpawnDescriptor> Hit(int kind)
        {
            // All nine hit dispatchers are created together on the first read of any hit property,
            // so later reads only index the array.
            if (hits == null)
            {
                hits = new Dispatcher<HitEvents, SpawnDescriptor>[9];
                for (int i = 0; i < hits.Length; i++)
                    hits[i] = new Dispatcher<HitEvents, SpawnDescriptor>(this);
            }
            // kind must be 0 to 8, or the array access throws IndexOutOfRangeException.
            return hits[kind];
        }
        /// <summary>
        /// Each hit property owns a fixed slot, enemy 0 through secondary impact 8. Changing a
        /// number routes that event to another property's subscribers.
        /// </summary>
        public Dispatcher<HitEvents, SpawnDescriptor> hitEnemy { get { return Hit(0); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitEnemySplash { get { return Hit(1); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitAlly { get { return Hit(2); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitSelf { get { return Hit(3); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitEnvironment { get { return Hit(4); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitProtonium { get { return Hit(5); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitEqualizer { get { return Hit(6); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitFusionShield { get { return Hit(7); } }
        public Dispatcher<HitEvents, SpawnDescriptor> hitSecondaryImpact { get { return Hit(8); } }
        Dispatcher<IIntEvents, int> Shot(int kind)
        {
            if (shots == null)
                shots = new[] { new Dispatcher<IIntEvents, int>(this), new Dispatcher<IIntEvents, int>(this), new Dispatcher<IIntEvents, int>(this), new Dispatcher<IIntEvents, int>(this) };
            return shots[kind];
        }
        public Dispatcher<IIntEvents, int> GetFirstIntDispatcher() { return Shot(0); }
        public Dispatcher<IIntEvents, int> GetSecondIntDispatcher() { return Shot(1); }
        public Dispatcher<IIntEvents, int> GetThirdIntDispatcher() { return Shot(2); }
        public Dispatcher<IIntEvents, int> GetFourthIntDispatcher() { return Shot(3); }
        public float received { get; set; }
        /// <summary>
        /// Recoil, camera shake, firing audio and suppression report fixed zero, null, empty or
        /// false values.
        /// </summary>
        public float recoilForce { get { return 0f; } }
        public CameraShake GetCameraShake() { return null; }
        public float GetShakeIntensity() { return 0f; }
        public float GetShakeDuration() { return 0f; }
        public bool IsShaking() { return false; }
        public string firingAudio { get { return string.Empty; } }
        public bool IsSuppressed() { return false; }
        /// <summary>
        /// GetComponent runs on every read and returns null when the GameObject has no Animator.
        /// </summary>
        public Animator animator { get { return GetComponent<Animator>(); } }
        public string shootAnimationName { get { return string.Empty; } }
        public int GetFirstCount() { return 0; }
        public int GetSecondCount() { return 0; }
        public bool IsActive() { return active; }
        public void SetActive(bool value) { active = value; }
        /// <summary>
        /// Aim speed, smoothing, range, spread and recoil always read 0, and their setters discard
        /// the value.
        /// </summary>
        public float GetAimSpeed() { return 0f; }
        public void SetAimSpeed(float value) { }
        public float GetAimSmoothing() { return 0f; }
        public void SetAimSmoothing(float value) { }
        public float GetAimRange() { return 0f; }
        public void SetAimRange(float value) { }
        public float GetAimSpread() { return 0f; }
        public void SetAimSpread(float value) { }
        public float GetAimRecoil() { return 0f; }
        public void SetAimRecoil(float value) { }
        public Quaternion GetAimRotation() { return aimRotation; }
        public void SetAimRotation(Quaternion value) { aimRotation = value; }
        /// <summary>
        /// Offset rotation is always identity, and enabled, locked and visible are fixed at true,
        /// false and false. Their setters discard input.
        /// </summary>
        public Quaternion GetAimOffsetRotation() { return Quaternion.identity; }
        public void SetAimOffsetRotation(Quaternion value) { }
        public bool IsAimEnabled() { return true; }
        public void SetAimEnabled(bool value) { }
        public bool IsAimLocked() { return false; }
        public void SetAimLocked(bool value) { }
        public bool IsAimVisible() { return false; }
        public void SetAimVisible(bool value) { }
        public Vector3 GetAimTarget() { return aimTarget; }
        public void SetAimTarget(Vector3 value) { aimTarget = value; }
        /// <summary>
        /// Reads the transform's forward axis at the moment of the call, so SetAimDirection has no
        /// effect on it.
        /// </summary>
        public Vector3 GetAimDirection() { return transform.forward; }
        public void SetAimDirection(Vector3 value) { }
        public bool aimToPoint { get; set; }

        float progress, elapsed;
        int step;
        bool active;
        /// <summary>
        /// Starts at identity rather than the all-zero default Quaternion, so a read before
        /// SetAimRotation gives a valid rotation.
        /// </summary>
        Quaternion aimRotation = Quaternion.identity;
        Vector3 aimTarget;
    }
}
