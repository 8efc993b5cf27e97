/*
 * Animates hover hardware and a ground effect for each machine. Adding a MachineNode6 builds an
 * effect object from a prefab named via StringLookup and starts a task routine that loops until
 * RemoveNode stops it. Each pass, if the machine is functional and not stunned, it walks the
 * HoverStructNode entries in the machine's group, and for those in range tilts the thrust
 * orientation, spins the blade and sums thrust positions. The effect root is shown only when at
 * least one hover was active, and is then placed below their average position.
 */
using RCNetwork.Events;
using Simulation.Hardware.Movement.Hovers;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal sealed class HoverEffectsEngine : Svelto.ECS.MultiNodesEngine<HoverStructNode, MachineNode6>, Svelto.ECS.IQueryableNodeEngine, Svelto.ECS.IActivableNodeEngine<HoverStructNode>, Svelto.ECS.IGroupedStructNodesEngine<HoverStructNode>, Svelto.ECS.IEngine, Svelto.ECS.Internal.IActivableNodeEngine, Svelto.ECS.Internal.IGroupedStructNodesEngine
{
    public HoverEffectsEngine()
    {
        this.taskRoutines = new Dictionary<int, Svelto.Tasks.ITaskRoutine>();
        // Blades are turned -90 degrees about X after the spin rotation; see SpinBlade.
        this.bladeRotationOffset = Quaternion.Euler(new Vector3(-90f, 0f, 0f));
    }

    [Svelto.IoC.Inject]
    internal Svelto.Factories.IGameObjectFactory GameObjectFactory
    {
        private get
        {
            return this.gameObjectFactory;
        }
        set
        {
            this.gameObjectFactory = value;
        }
    }

    protected override void AddNode(MachineNode6 node)
    {
        // Each machine gets its own routine keyed by node ID; adding the same ID twice throws from
        // Dictionary.Add.
        Svelto.Tasks.ITaskRoutine taskRoutine = TaskRunner.Instance.AllocateNewTaskRoutine();

        GameObject gameObject = this.GameObjectFactory.Build(StringLookup.Lookup(1458818245));
        // The HoverEffectData struct is copied into the iterator, so the speeds it updates live
        // only inside that routine.
        taskRoutine.SetEnumerator(this.UpdateHover(new HoverEffectsEngine.HoverEffectData(node, gameObject)));
        taskRoutine.Start(null, null);
        this.taskRoutines.Add(node.ID, taskRoutine);
    }

    protected override void RemoveNode(MachineNode6 node)
    {
        // Assumes AddNode ran for this ID; the indexer throws otherwise.
        Svelto.Tasks.ITaskRoutine taskRoutine = this.taskRoutines[node.ID];
        taskRoutine.Stop();
        this.taskRoutines.Remove(node.ID);
    }

    protected override void AddNode(HoverStructNode node)
    {
        // hoverNodes is created only in CreateStructNodes, which therefore has to run before any
        // hover node is added.
        this.hoverNodes.Add(node.groupID, node);
    }

    protected override void RemoveNode(HoverStructNode node)
    {
    }

    /// <summary>
    /// Enable goes back through the base Add path, which reaches AddNode above; Disable removes the
    /// node from its group directly.
    /// </summary>
    public void Enable(Svelto.ECS.INode node)
    {
        this.Add((HoverStructNode)((object)node));
    }

    public void Disable(Svelto.ECS.INode node)
    {
        HoverStructNode hoverNode = (HoverStructNode)((object)node);
        this.hoverNodes.Remove(hoverNode.groupID, hoverNode);
    }

    public void CreateStructNodes(Svelto.ECS.SharedGroupedStructNodesLists listOfSharedNodes)
    {
        this.hoverNodes = new Svelto.ECS.StructGroupNodes<HoverStructNode>(listOfSharedNodes);
    }

    private IEnumerator UpdateHover(HoverEffectsEngine.HoverEffectData data)
    {
        while (true)
        {
            int activeCount = 0;
            Vector3 positionSum = default(Vector3);
            if (data.functional.functionalsEnabled && !data.stun.stunned)
            {
                data.UpdateSpeeds();
                int count;
                // The group key is the machine's entity ID narrowed to short: ID 70000 becomes
                // 4464, so IDs differing by 65536 share a group key.
                HoverStructNode[] list = this.hoverNodes.GetList((int)((short)data.EntityId), out count);
                for (int i = 0; i < count; i++)
                {
                    HoverStructNode hoverNode = list[i];
                    if (hoverNode.range.inRange)
                    {
                        Vector3 thrustPosition = this.UpdateThrust(ref hoverNode);
                        this.SpinBlade(ref hoverNode, ref data);
                        positionSum += thrustPosition;
                        activeCount++;
                    }
                }
            }

            // When the machine is disabled or stunned, activeCount stays 0 and the effect is
            // hidden that pass.
            this.ToggleEffect(activeCount, ref data);
            if (activeCount > 0)
            {
                // The guard keeps the average from dividing by zero.
                this.PlaceGroundEffect(positionSum / (float)activeCount, ref data);
            }

            // Pauses until the task runner next resumes this routine.
            yield return null;
        }
    }

    private Vector3 UpdateThrust(ref HoverStructNode hoverNode)
    {
        IHoverGFXComponent gfx = hoverNode.gfx;
        Vector3 position = gfx.thrustTransform.position;
        Transform orientation = gfx.orientation;
        // The stored position trails the real one, closing the gap by a deltaTime fraction each
        // pass; their difference points back along recent motion.
        gfx.previousThrustPost = Vector3.Lerp(gfx.previousThrustPost, position, Time.deltaTime);
        Vector3 a = gfx.previousThrustPost - position;
        Vector3 position2 = orientation.position;
        Vector3 d = a;
        // The orientation looks at itself offset by that lag plus 10 units down, so at rest it
        // points straight down and in motion it leans back against the direction of travel.
        Vector3 a2 = position2 + d + Vector3.down * 10f;
        orientation.LookAt(a2);

        return position;
    }

    private void SpinBlade(ref HoverStructNode hoverNode, ref HoverEffectsEngine.HoverEffectData data)
    {
        IHoverGFXComponent gfx = hoverNode.gfx;
        // Speeds are squared magnitudes plus a floor of 100. With linear 400, angular 0,
        // minSpinVel 100 and spinSpeedMult 0.5, the rate is 100 + 500 * 0.5 = 350 degrees per
        // second, or 7 degrees in a 0.02 second frame; the angle accumulates without wrapping.
        float num = data.linearSpeed + data.angularSpeed + 100f;
        float num2 = (gfx.minSpinVel + num * gfx.spinSpeedMult) * Time.deltaTime;
        gfx.currentSpinRotation += num2;
        Quaternion lhs = Quaternion.AngleAxis(gfx.currentSpinRotation, gfx.spinAxisV);

        gfx.spinBlade.localRotation = lhs * this.bladeRotationOffset;
    }

    private void PlaceGroundEffect(Vector3 averagePosition, ref HoverEffectsEngine.HoverEffectData data)
    {
        Transform transform = data.Root.transform;
        float num = 7f;
        Vector3 position;
        RaycastHit raycastHit;
        // Casts down at most twice the 7 unit fade distance, against the walkable layers only.
        Physics.Raycast(averagePosition, Vector3.down, out raycastHit, num * 2f, PhysicsLayers.WalkMask);
        position = raycastHit.point;

        transform.position = position;
        // Looking away from the surface normal turns the root to face into the ground.
        transform.LookAt(transform.position - raycastHit.normal);
        float num2 = Vector3.Distance(averagePosition, position);
        // Alpha falls linearly with height: 0 units gives 1, 3.5 gives 0.5, 7 or more gives 0.
        num2 = Mathf.Clamp01(1f - 1f / num * num2);
        SetParticleAlpha(data.particleLeft, num2);
        SetParticleAlpha(data.particleRight, num2);
    }

    private void ToggleEffect(int activeCount, ref HoverEffectsEngine.HoverEffectData data)
    {
        Transform transform = data.Root.transform;
        // SetActive is called only when the state has to change.
        if (transform.gameObject.activeSelf && activeCount == 0)
        {
            transform.gameObject.SetActive(false);
        }
        else if (!transform.gameObject.activeSelf && activeCount > 0)
        {
            transform.gameObject.SetActive(true);
        }
    }

    private static void SetParticleAlpha(ParticleSystem particleSystem, float alpha)
    {
        // startColor yields a Color struct copy, so it is edited and written back.
        Color startColor = particleSystem.startColor;
        startColor.a = alpha;
        particleSystem.startColor = startColor;
    }

    public Svelto.ECS.IEngineNodeDB GetNodesDB()
    {
        return this.nodesDb;
    }

    public Svelto.ECS.IEngineNodeDB nodesDB
    {
        set
        {
            this.nodesDb = value;
        }
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.Factories.IGameObjectFactory gameObjectFactory;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.ECS.IEngineNodeDB nodesDb;

    private Svelto.ECS.StructGroupNodes<HoverStructNode> hoverNodes;

    private readonly Dictionary<int, Svelto.Tasks.ITaskRoutine> taskRoutines;

    private Quaternion bladeRotationOffset;

    private struct HoverEffectData
    {
        public HoverEffectData(MachineNode6 node, GameObject root)
        {
            this = default(HoverEffectsEngine.HoverEffectData);
            this.Root = root;
            this.stun = node.StunState;
            this.functional = node.FunctionalState;
            this.body = node.Power.rb;
            ParticleSystem[] componentsInChildren = root.GetComponentsInChildren<ParticleSystem>();
            // Takes the first two ParticleSystem components found under the root, which therefore
            // needs at least two.
            this.particleLeft = componentsInChildren[0];
            this.particleRight = componentsInChildren[1];
            this.EntityId = node.ID;
        }

        public void UpdateSpeeds()
        {
            // Stores squared magnitudes, which SpinBlade adds together.
            this.linearSpeed = this.body.velocity.sqrMagnitude;
            this.angularSpeed = this.body.angularVelocity.sqrMagnitude;
        }

        public readonly GameObject Root;

        public readonly Simulation.Hardware.IMachineFunctionalComponent functional;

        public readonly Simulation.IMachineStunComponent stun;

        public readonly ParticleSystem particleLeft;

        public readonly ParticleSystem particleRight;

        public float linearSpeed;

        public float angularSpeed;

        public readonly int EntityId;

        private readonly Rigidbody body;
    }
}
