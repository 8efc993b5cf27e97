using System.Collections.Generic;
using Fabric;
using Svelto.ECS;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Keeps each capture point's prefab in step with the server's capture events and capture progress:
/// the sphere and plate take the new owner's colour (team or enemy) when a point is owned, occupied
/// or captured, the segment particles run while it is being taken, the capture particles play when it completes,
/// and the loop audio's parameter follows the progress. A point's entity id is its index.
/// </summary>
internal sealed class SyncEngine : SingleNodeEngine<ComponentNode4>
{
    private readonly Dictionary<int, ComponentNode4> points = new Dictionary<int, ComponentNode4>();

    [Inject]
    internal TargetLockTracker TeamService { private get; set; }

    public SyncEngine(CubeChangeObserver captureEvents, IHudObserver captureProgress)
    {
        captureEvents.AddAction(OnCapturePointEvent);
        captureProgress.AddAction(OnCaptureProgress);
    }

    protected override void Add(ComponentNode4 node)
    {
        points[node.ID] = node;
    }

    protected override void Remove(ComponentNode4 node)
    {
        points.Remove(node.ID);
    }

    private void OnCapturePointEvent(ref PlayerCubeSlotData data)
    {
        ComponentNode4 point;
        if (!points.TryGetValue(data.row, out point))
        {
            return;
        }
        switch (data.slotKind)
        {
            case CapturePointEventType.Owned:
            case CapturePointEventType.CapturePointOccupied:
                SetOwnerColour(point, data.level);
                break;
            case CapturePointEventType.Captured:
                SetOwnerColour(point, data.level);
                point.Controls.segmentParticleSystem.Stop();
                ParticleSystem[] bursts = point.Controls.captureParticleSystem;
                for (int i = 0; i < bursts.Length; i++)
                {
                    bursts[i].Play();
                }
                break;
            case CapturePointEventType.CaptureStarted:
            case CapturePointEventType.CapturePointOccuppying:
                point.Controls.segmentParticleSystem.Play();
                break;
            case CapturePointEventType.CaptureStopped:
            case CapturePointEventType.CapturePointNotOccupied:
            case CapturePointEventType.Released:
            case CapturePointEventType.Reset:
                point.Controls.segmentParticleSystem.Stop();
                break;
        }
    }

    private void OnCaptureProgress(ref CompactRecord record)
    {
        ComponentNode4 point;
        if (points.TryGetValue(record.index, out point) && record.scale != 0f)
        {
            // The loop audio sits on the same prefab component as the particles.
            GameObject owner = ((MonoBehaviour)point.Controls).gameObject;
            TrackingComponent loop = owner.GetComponent<TrackingComponent>();
            EventManager.Instance.SetParameter(loop.loopAudioEvent, loop.loopAudioParameter, record.offset / record.scale, owner);
        }
    }

    private void SetOwnerColour(ComponentNode4 point, int team)
    {
        Color colour = TeamService.IsLocalGroup(team) ? point.Weapon.teamColor : point.Weapon.enemyColor;
        point.Sound.sphereRenderer.material.color = colour;
        point.Sound.plateFxRenderer.material.color = colour;
    }
}
