/*
 * Shakes this object's local rotation with two-step DOTween sequences: an eased turn out to an
 * offset, then an eased return to zero. Callers drive StartShake with a duration and magnitude.
 * Start also subscribes handlers so that each drop in the local player's tracked percentage
 * becomes a hit shake, tilted by where the damaging machine sits relative to this transform.
 * _currentPercent is shared by the rating handler, which resets it to 1, and the hit handler,
 * which measures each drop against it. OnDestroy removes the same three handlers that Start added.
 */
using System;
using DG.Tweening;
using Svelto.IoC;
using Simulation.Hardware.Weapons;
using UnityEngine;

sealed class CameraShake : MonoBehaviour
{
    [Inject] internal RatingTracker            cpuManager  { private get; set; }
    [Inject] internal TargetLockTracker       teamsContainer  { private get; set; }
    [Inject] internal TargetRegistryService  playerMachinesContainer { private get; set; }
    [Inject] internal RigidbodyRegistry    rigidbodyDataContainer  { private get; set; }
    [Inject] internal CameraController    gameEndedObserver   { private get; set; }

    /// <summary>
    /// Holds only StartShake's sequence; hit shakes build their own sequences, which are not kept
    /// here.
    /// </summary>
    Sequence _mainSequence;

    public float    hitEffectMagnitudeMultiplier  = 10f;
    public float    hitEffectduration            = 0.2f;
    /// <summary>
    /// Share of each total duration spent turning out; the rest is the return, e.g. duration 1
    /// gives 0.2 s out and 0.8 s back.
    /// </summary>
    public float    firstPartPercentDuration    = 0.2f;
    public Ease     firstPartEase                = Ease.Linear;
    public Ease     secondPartEase               = Ease.OutBack;
    
    /// <summary>
    /// Last seen percentage for the local player, starting at 1; a drop below it sizes the hit
    /// shake.
    /// </summary>
    float           _currentPercent = 1f;

    public void StartShake(float duration, float magnitude)
    {
        if(!enabled) return;

        float firstPartDuration = duration * firstPartPercentDuration;
        float secondPartDuration = duration - firstPartDuration;

        // If a shake is still playing, it is killed and the new offset is a random unit-sphere
        // direction scaled by magnitude with the z roll removed; otherwise the offset is a pure x
        // turn of -magnitude.
        if(_mainSequence != null && _mainSequence.IsPlaying())
        {
            _mainSequence.Kill();
            Vector3 _randomRotation = UnityEngine.Random.onUnitSphere * magnitude;
            _randomRotation.z = 0f;
            _mainSequence = DOTween.Sequence();
            _mainSequence.Append(transform.DOLocalRotate(_randomRotation, firstPartDuration).SetEase(firstPartEase))
                        .Append(transform.DOLocalRotate(Vector3.zero, secondPartDuration).SetEase(secondPartEase));
        }
        else
        {
            _mainSequence = DOTween.Sequence();
            _mainSequence.Append(transform.DOLocalRotate(new Vector3(-magnitude, 0f, 0f), firstPartDuration).SetEase(firstPartEase))
                        .Append(transform.DOLocalRotate(Vector3.zero, secondPartDuration).SetEase(secondPartEase));
        }
    }

    void HandleOnMachineCpuChanged(int machineId, TargetType machineType, int damagingMachineId, float cpuPercent)
    {
        if(teamsContainer.IsLocalTarget(TargetType.Player, machineId))
        {
            // Only a drop shakes, while a rise still updates _currentPercent below, e.g. 1 to 0.9
            // gives damage 0.1 * 10 = 1.
            if(cpuPercent < _currentPercent)
            {
                float damage = _currentPercent - cpuPercent;
                damage *= hitEffectMagnitudeMultiplier;

                float angle;

                // Both machines are mapped to owner ids to fetch their rigidbodies; if either is
                // null, no shake is made, but the percentage is still stored.
                int index = playerMachinesContainer.GetOwnerId(TargetType.Player, machineId);
                Rigidbody me = rigidbodyDataContainer.Get(TargetType.Player, index);

                int damagingMachineIndex = playerMachinesContainer.GetOwnerId(TargetType.Player, damagingMachineId);
                Rigidbody damagingBot = rigidbodyDataContainer.Get(TargetType.Player, damagingMachineIndex);

                if(damagingBot != null && me != null)
                {
                    // Points from the attacker to this machine and is flattened onto the
                    // horizontal plane.
                    Vector3 dir = me.worldCenterOfMass - damagingBot.worldCenterOfMass;

                    Vector3 front = transform.forward;
                    Vector3 right = transform.right;
                    front.y = 0f;
                    front.Normalize();
                    right.y = 0f;
                    dir.y = 0f;
                    dir.Normalize();

                    // The clamp keeps Acos in its domain despite float error; Acos only returns 0
                    // to pi, so the side comes from the sign of the dot with right, which need not
                    // be normalized.
                    float cos = Mathf.Clamp(Vector3.Dot(front,dir), -1f,1f);
                    angle = Mathf.Acos(cos);
                    
                    if(Vector3.Dot(right,dir) > 0f)
                        angle *= -1f;

                    float sin = Mathf.Sin(angle);
                    float _cos = Mathf.Cos(angle);

                    
                    // An attacker straight behind (dir along front) gives angle 0 and rotation
                    // (-damage, 0, 0); dir along right gives angle -pi/2 and about (0, damage, 0).
                    Vector3 _randomRotation = new Vector3(-_cos * damage, -sin * damage, 0f);

                    
                    float _hitFirstPartDuration = hitEffectduration * firstPartPercentDuration;
                    float _hitSecondPartDuration = hitEffectduration - _hitFirstPartDuration;
                    Sequence _hitMainSequence;

                    _hitMainSequence = DOTween.Sequence();
                    _hitMainSequence.Append(transform.DOLocalRotate(_randomRotation, _hitFirstPartDuration).SetEase(firstPartEase))
                                    .Append(transform.DOLocalRotate(Vector3.zero, _hitSecondPartDuration).SetEase(secondPartEase));
                }
            }
            _currentPercent = cpuPercent;
        }
    }

    void Start()
    {
        cpuManager.AddHitListener(HandleOnMachineCpuChanged);
        cpuManager.AddRatingListener(HandleOnMachineCpuInitialized);
        // HandleOnGameEnded is passed to gameEndedObserver.ncz here and to nda in OnDestroy.
        gameEndedObserver.ncz(HandleOnGameEnded);

    }

    void HandleOnGameEnded(bool obj)
    {
        // Makes StartShake return early from now on.
        enabled = false;
    }

    void HandleOnMachineCpuInitialized(int machineId, uint cpuValue, bool isBoss)
    {
        if(teamsContainer.IsLocalTarget(TargetType.Player, machineId))
        {
            // A new rating for the local player resets the baseline, so the next drop is measured
            // from full.
            _currentPercent = 1f;
        }
    }

    void OnDestroy()
    {
        cpuManager.RemoveHitListener(HandleOnMachineCpuChanged);
        cpuManager.RemoveRatingListener(HandleOnMachineCpuInitialized);
        gameEndedObserver.nda(HandleOnGameEnded);

    }
}
