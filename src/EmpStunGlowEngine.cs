/*
 * Places a floor glow effect when an EMP stun fires. Add and Remove subscribe ActivateEmpStun to
 * each EmpNode's stun event. The handler looks up the sender's locator node, finds the ground
 * below it and dispatches the glow effect through that node.
 */
using Simulation;
using Svelto.ECS;
using Svelto.ECS.Internal;
using UnityEngine;

sealed class EmpStunGlowEngine : INodesEngine, IQueryableNodeEngine
{
    /// <summary>
    /// Reused for every activation; SetValues overwrites its sender and position before each
    /// dispatch.
    /// </summary>
    GlowFloorEffectData effectData = new GlowFloorEffectData(0, Vector3.zero);

    public IEngineNodeDB nodesDB { private get; set; }

    public System.Type[] AcceptedNodes()
    {
        return new System.Type[]
        {
            typeof(EmpNode),
        };
    }

    public void Add(INode obj)
    {
        if (obj is EmpNode)
        {
            EmpNode node = obj as EmpNode;
            node.StunActivation.activateEmpStun.subscribers += ActivateEmpStun;
        }
    }

    public void Remove(INode obj)
    {
        if (obj is EmpNode)
        {
            EmpNode node = obj as EmpNode;
            node.StunActivation.activateEmpStun.subscribers -= ActivateEmpStun;
        }
    }

    private void ActivateEmpStun(IEmpStunActivationComponent simulation, int senderID)
    {
        EmpLocatorNode node;
        if (nodesDB.TryQueryNode(senderID, out node))
        {
            RaycastHit hit;
            Vector3 startPos = node.transformComponent.empLocatorTransform.position;
            // Casts 2000 units straight down against that one layer; with no hit, the effect stays
            // at the locator's own position.
            if (Physics.Raycast(startPos, Vector3.down, out hit, 2000, 1 << PhysicsLayers.LayerIndex15))
            {
                startPos = hit.point;
            }

            effectData.SetValues(senderID, startPos);

            node.effectsComponent.playGlowFloorEffect.Dispatch(ref effectData);
        }
    }
}
