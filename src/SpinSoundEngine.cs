/*
 * Every 0.15 seconds, drives each turret's spinning sound from the DataNodes whose machine id
 * matches the turret's ID. For each turret it takes the fastest normalized spin among those nodes
 * and the highest level among the ones spinning. It keeps only the sound event at that level
 * playing, then pushes RPM, lift and turn values to that event. Lift and turn come from how far
 * the rigidbody's forward vector moved since the previous update, stored per turret in its
 * AmmoComponent.
 */
using Fabric;
using Svelto.DataStructures;
using Svelto.ECS;
using UnityEngine;

internal sealed class SpinSoundEngine : IQueryableNodeEngine, Svelto.Ticker.Legacy.ITickable, IEngine, Svelto.Ticker.Legacy.ITickableBase
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IEngineNodeDB nodeDB;
    private float spinTimer = 0.15f;

    public SpinSoundEngine()
    {
    }

    private IEngineNodeDB GetNodeDB()
    {
        return this.nodeDB;
    }

    public IEngineNodeDB nodesDB
    {
        set
        {
            this.nodeDB = value;
        }
    }

    public void Tick(float deltaSec)
    {
        // The timer resets to a flat 0.15 rather than carrying the overshoot: with steps of 0.1,
        // the first tick leaves 0.05 and returns, and the second reaches -0.05, runs, and restarts
        // at 0.15.
        if ((this.spinTimer -= deltaSec) > 0f)
        {
            return;
        }
        this.spinTimer = 0.15f;
        FasterReadOnlyListCast<INode, TurretNode2> fasterReadOnlyListCast = this.GetNodeDB().QueryNodes<TurretNode2>();
        FasterReadOnlyListCast<INode, DataNode> fasterReadOnlyListCast2 = this.GetNodeDB().QueryNodes<DataNode>();
        for (int i = 0; i < fasterReadOnlyListCast.Count; i++)
        {
            TurretNode2 engineStateEntityNode = fasterReadOnlyListCast[i];
            float num = 0f;
            // Starting at 0 and -1 means negative speeds never count, and level stays -1 unless a
            // matching node spins faster than 0.
            int level = -1;
            for (int j = 0; j < fasterReadOnlyListCast2.Count; j++)
            {
                DataNode effectControlEntityNode = fasterReadOnlyListCast2[j];
                if (effectControlEntityNode.Descriptor.GetMachineId() == engineStateEntityNode.ID)
                {
                    int level2 = effectControlEntityNode.Payload.level;
                    if (effectControlEntityNode.Extras.normalizedSpinningSpeed > num)
                    {
                        num = effectControlEntityNode.Extras.normalizedSpinningSpeed;
                    }
                    if (effectControlEntityNode.Extras.normalizedSpinningSpeed > 0f && level2 > level)
                    {
                        level = level2;
                    }
                }
            }

            WeaponComponent sound = engineStateEntityNode.Weapon;
            AmmoComponent inner = engineStateEntityNode.Ammo;
            GameObject audioGO = engineStateEntityNode.Targeting.audioGO;
            // isLevelPlaying is indexed in step with soundEvent, so it must be at least as long.
            // When level is -1 no index matches, so every sound still playing is stopped.
            for (int i2 = sound.soundEvent.Length - 1; i2 >= 0; i2--)
            {
                if (i2 == level)
                {
                    if (!inner.isLevelPlaying[i2])
                    {
                        inner.isLevelPlaying[i2] = true;
                        EventManager.Instance.PostEvent(sound.soundEvent[i2], EventAction.PlaySound, null, audioGO);
                    }
                }
                else
                {
                    if (inner.isLevelPlaying[i2])
                    {
                        inner.isLevelPlaying[i2] = false;
                        EventManager.Instance.PostEvent(sound.soundEvent[i2], EventAction.StopSound, null, audioGO);
                    }
                }
            }

            this.UpdateSpinSound(engineStateEntityNode, num, level);
        }
    }

    public void UpdateSpinSound(TurretNode2 node, float normalizedSpinning, int level)
    {
        if (level == -1)
        {
            return;
        }
        if (!Mathf.Approximately(normalizedSpinning, node.Ammo.lastSpinParam))
        {
            EventManager.Instance.SetParameter(node.Weapon.soundEvent[level], "RPMValue", normalizedSpinning, node.Targeting.audioGO);
            node.Ammo.lastSpinParam = normalizedSpinning;
        }
        Vector3 forward = node.Team.rb.transform.forward;
        Vector3 b = forward - node.Ammo.previousForward;
        // Adding the change in forward since the last update to Vector3.forward gives a direction
        // whose rotation away from forward measures that change; pitch feeds lift and yaw feeds
        // turn.
        Vector3 a = Vector3.forward + b;
        Vector3 eulerAngles = Quaternion.FromToRotation(Vector3.forward, a).eulerAngles;
        node.Ammo.previousForward = forward;
        float num = this.NormalizeAngle(eulerAngles.x);
        if (!Mathf.Approximately(num, node.Ammo.lastLiftParam))
        {
            EventManager.Instance.SetParameter(node.Weapon.soundEvent[level], "Lift_Value", num, node.Targeting.audioGO);
            node.Ammo.lastLiftParam = num;
        }
        float num2 = this.NormalizeAngle(eulerAngles.y);
        if (!Mathf.Approximately(num2, node.Ammo.lastTurnParam))
        {
            EventManager.Instance.SetParameter(node.Weapon.soundEvent[level], "Turn_Value", num2, node.Targeting.audioGO);
            node.Ammo.lastTurnParam = num2;
        }
    }

    private float NormalizeAngle(float angle)
    {
        // Maps an Euler angle to its magnitude within 180 degrees, divided by 5: 350 becomes -10
        // and then 2, while 20 becomes 4.
        float num = Mathf.Abs(angle);
        if (num > 180f)
        {
            num -= 360f;
        }
        return Mathf.Abs(num / 5f);
    }
}
