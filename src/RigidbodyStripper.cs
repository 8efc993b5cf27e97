/*
 * Defines a helper that strips physics bodies, plus two node types and an empty observable. The
 * helper's constructor stores the target as its root and destroys every Rigidbody on or below each
 * listed transform, which Unity carries out at the end of the frame.
 */
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.Observer;
using UnityEngine;

internal sealed class RigidbodyStripper
{
    public RigidbodyStripper(FasterList<Transform> targetTransforms, GameObject target)
    {
        rootObject = target;
        for (int i = 0; i < targetTransforms.Count; ++i)
        {
            var rigidbodies = targetTransforms[i].GetComponentsInChildren<Rigidbody>();
            foreach (var rigidbody in rigidbodies)
            {
                Object.Destroy(rigidbody);
            }
        }
    }

    public Rigidbody       cachedBody;
    public GameObject      rootObject;
}

internal sealed class WeaponNode2 : NodeWithID
{
    public ActivationStateComponent     weaponData;
    public PositionComponent            weaponLink;
}

internal sealed class TriggerNode : NodeWithID
{
    public MountPoint       mountPoint;
    public WeaponConfig     triggerState;
}

internal sealed class WeaponObservable : Observable
{
}
