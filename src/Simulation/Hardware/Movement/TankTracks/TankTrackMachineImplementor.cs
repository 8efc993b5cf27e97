/*
 * Holds, as a plain object rather than a component, the per-machine values that are read and
 * written between physics steps. Every accessor only stores or returns a field, with no checks, so
 * ranges and consistency are left to the callers.
 */
using UnityEngine;

namespace Simulation.Hardware.Movement.TankTracks
{
    /// <summary>
    /// The state of a machine on tank tracks that the tracks' engine keeps between physics steps:
    /// the tracks' averaged drive and turn rates (recalculated while the first flag is set, as it
    /// is at the start), the grounded tracks' count and top speed, whether the machine is stopped,
    /// reversing or turning, and the turn's target and present torque.
    /// </summary>
    internal sealed class TankTrackMachineImplementor : IStoppedState, AudioComponent3, IMaxSpeedSettings, DriveState, IScalarValue, ITurnRateValue,
        IAmountValue, IBoolFlags, IVehicleDamage, IVector3Properties, IVectorValue, LifetimeComponent
    {
        /// <summary>
        /// Backing fields for the Get/Set pairs below. The generically named members map onto them:
        /// GetScalar and SetScalar carry _turnAcceleration, and GetAmount and SetAmount carry
        /// _turnRateStopped.
        /// </summary>
        float _acceleration, _accelerationProgress, _timeToMaxAcceleration, _averageSidewaysForce, _turnAcceleration, _turnRate, _turnRateStopped;
        /// <summary>
        /// GetFirstFlag and SetFirstFlag read and write _recalculate, while _secondFlag stays false
        /// until SetSecondFlag changes it.
        /// </summary>
        bool _recalculate = true, _secondFlag;
        /// <summary>
        /// Both counts start at zero and are never compared or clamped here, so nothing keeps
        /// _minCount at or below _maxCount.
        /// </summary>
        int _minCount, _maxCount;
        /// <summary>
        /// All three start at Vector3.zero. GetVector and SetVector hold the present torque in
        /// _torque, and GetTarget and SetTarget hold the turn's target.
        /// </summary>
        Vector3 _pivot, _target, _torque;

        public bool stopped { get; set; }
        public bool previousStoppedState { get; set; }
        public float currentSpeed { get; set; }
        public bool movingBackwards { get; set; }
        /// <summary>
        /// Unlike MovementSpeedImplementor, whose axis speeds default to Vector3.one and whose
        /// maxSpeed defaults to 100, these start at zero until set.
        /// </summary>
        public Vector3 positiveAxisMaxSpeed { get; set; }
        public Vector3 negativeAxisMaxSpeed { get; set; }
        public float maxSpeed { get; set; }
        public bool turning { get; set; }

        public float GetAcceleration() { return _acceleration; }
        public void SetAcceleration(float value) { _acceleration = value; }
        public float GetAccelerationProgress() { return _accelerationProgress; }
        public void SetAccelerationProgress(float value) { _accelerationProgress = value; }
        public float GetTimeToMaxAcceleration() { return _timeToMaxAcceleration; }
        public void SetTimeToMaxAcceleration(float value) { _timeToMaxAcceleration = value; }
        public float GetAverageSidewaysForce() { return _averageSidewaysForce; }
        public void SetAverageSidewaysForce(float value) { _averageSidewaysForce = value; }
        public float GetScalar() { return _turnAcceleration; }
        public void SetScalar(float value) { _turnAcceleration = value; }
        public float GetTurnRate() { return _turnRate; }
        public void SetTurnRate(float turnRate) { _turnRate = turnRate; }
        public float GetAmount() { return _turnRateStopped; }
        public void SetAmount(float amount) { _turnRateStopped = amount; }
        public bool GetFirstFlag() { return _recalculate; }
        public void SetFirstFlag(bool value) { _recalculate = value; }
        public bool GetSecondFlag() { return _secondFlag; }
        public void SetSecondFlag(bool value) { _secondFlag = value; }
        public int GetMinCount() { return _minCount; }
        public void SetMinCount(int count) { _minCount = count; }
        public int GetMaxCount() { return _maxCount; }
        public void SetMaxCount(int count) { _maxCount = count; }
        public Vector3 GetPivot() { return _pivot; }
        public void SetPivot(Vector3 pivot) { _pivot = pivot; }
        public Vector3 GetTarget() { return _target; }
        public void SetTarget(Vector3 target) { _target = target; }
        public Vector3 GetVector() { return _torque; }
        public void SetVector(Vector3 value) { _torque = value; }
    }
}
