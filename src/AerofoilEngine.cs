/*
 * Animates the flap transform and switches the "on" and thrust sound objects of each VehicleNode6
 * in the nodes database, using input read from the single MachineNode8. A task routine is
 * allocated in the constructor and only runs between Add and Remove. Add stores the machine node
 * and starts the loop, and Remove stops it before clearing the node. Each frame the loop copies
 * the machine's aerofoil input into a field that UpdateSoundEffects and UpdateFlap both read, then
 * updates every vehicle node whose ammo component is not disabled.
 */
using System.Collections;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

internal sealed class AerofoilEngine : Svelto.ECS.SingleNodeEngine<MachineNode8>, Svelto.ECS.IQueryableNodeEngine, Svelto.ECS.IEngine
{
    CameraAlignmentTracker engineConfig;
    Svelto.ECS.IEngineNodeDB nodesDatabase;
    MachineNode8 machineNode;
    /// <summary>
    /// Copied once per loop iteration so both update methods see the same input for every vehicle
    /// in that frame.
    /// </summary>
    Vector3 aerofoilInput;
    Svelto.Tasks.ITaskRoutine loopRoutine;
    public AerofoilEngine()
    {
        // Allocated but not started here, because the loop reads machineNode, which is only set in
        // Add.
        this.loopRoutine = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(this.AerofoilLoop());
    }
    [Svelto.IoC.InjectAttribute]
    internal CameraAlignmentTracker EngineConfig
    {
        private get
        {
            return this.engineConfig;
        }
        set
        {
            this.engineConfig = value;
        }
    }
    public Svelto.ECS.IEngineNodeDB GetNodesDatabase()
    {
        return this.nodesDatabase;
    }
    public Svelto.ECS.IEngineNodeDB nodesDB
    {
        set
        {
            this.nodesDatabase = value;
        }
    }
    protected override void Add(MachineNode8 node)
    {
        this.machineNode = node;
        this.loopRoutine.Start((System.Action<Svelto.Tasks.PausableTaskException>)null, (System.Action)null);
    }
    protected override void Remove(MachineNode8 node)
    {
        // Stopped before the node is cleared, so the loop never reads a null machineNode.
        this.loopRoutine.Stop();
        this.machineNode = null;
    }
    void UpdateSoundEffects(VehicleNode6 node)
    {
        GameObject thrustSfx;
        GameObject onSfx;
        float thrustAmount;
        Transform aerofoilTransform = node.positionComponent.Transform;
        onSfx = node.aerofoilGfxComponent.onSFXGameObject;
        thrustSfx = node.aerofoilGfxComponent.thrustSFXGameObject;
        Transform bodyTransform = node.movementComponent.rb.transform;
        // Vehicles without either sound object get no sound handling.
        if (onSfx == null || thrustSfx == null)
            return;
        // An absolute dot product above 0.99 means the aerofoil's forward is parallel or
        // antiparallel to the body's forward, within about eight degrees; otherwise both sounds
        // are switched off.
        if (Mathf.Abs(Vector3.Dot(aerofoilTransform.forward, bodyTransform.forward)) > 0.99f)
        {
            if (!onSfx.activeSelf)
                onSfx.SetActive(true);
            // Thrust ignores the x input. For example, y = 0.1 and z = 0.15 give about 0.18, which
            // is below 0.2, so the thrust sound is turned off.
            thrustAmount = new Vector3(0, this.aerofoilInput.y, this.aerofoilInput.z).magnitude;
            if (thrustAmount >= 0.2f && !thrustSfx.activeSelf)
                thrustSfx.SetActive(true);
            else if (thrustAmount < 0.2f && thrustSfx.activeSelf)
                thrustSfx.SetActive(false);
        }
        else
        {
            // SetActive is only called when something is active, which avoids redundant calls
            // every frame.
            if (onSfx.activeSelf || thrustSfx.activeSelf)
            {
                onSfx.SetActive(false);
                thrustSfx.SetActive(false);
            }
        }
    }
    void UpdateFlap(VehicleNode6 node)
    {
        Rigidbody body;
        Transform bodyTransform;
        Vector3 flapDirection;
        body = node.movementComponent.rb;
        bodyTransform = node.movementComponent.rb.transform;
        float direction;
        Transform aerofoilTransform = node.positionComponent.Transform;
        Transform flapTransform = node.aerofoilGfxComponent.flapT;
        if (flapTransform == null)
            return;
        // A small forward bias keeps the vector nonzero when there is no input.
        flapDirection = bodyTransform.forward * 0.01f;
        float speedFactor;
        Vector3 flapOffset = flapTransform.position - body.worldCenterOfMass;
        bool hasFlapInput = false;
        float rotationBias = -0.01f;
        // This is the first mounting case: the aerofoil lies along the body's forward axis and its
        // up axis points along the body's right, so it is turned sideways. The second case below
        // needs that up axis along the body's up, so at most one case applies.
        if (Mathf.Abs(Vector3.Dot(aerofoilTransform.forward, bodyTransform.forward)) > 0.99f && Mathf.Abs(Vector3.Dot(aerofoilTransform.up, bodyTransform.right)) > 0.99f)
        {
            // Forward speed is scaled by 15 and clamped. For example, 7.5 forward gives 0.5 with
            // direction 1, and -30 gives -1 with direction -1.
            speedFactor = Mathf.Clamp(Vector3.Dot(body.velocity, bodyTransform.forward) / 15f, -1f, 1f);
            direction = Mathf.Sign(speedFactor);
            // The side of the centre of mass flips the sign of the x input, so left and right
            // flaps move oppositely. The bias flips with it.
            if (Vector3.Dot(flapOffset, bodyTransform.right) > 0)
            {
                flapDirection += direction * bodyTransform.forward * Mathf.Abs(this.aerofoilInput.x) + bodyTransform.up * -this.aerofoilInput.x;
            }
            else
            {
                flapDirection += direction * bodyTransform.forward * Mathf.Abs(this.aerofoilInput.x) + bodyTransform.up * this.aerofoilInput.x;
                rotationBias *= -1;
            }
            // Whether the flap is in front of or behind the centre of mass flips the sign of the y
            // input.
            if (Vector3.Dot(flapOffset, bodyTransform.forward) < 0)
            {
                flapDirection += speedFactor * (direction * bodyTransform.forward * Mathf.Abs(this.aerofoilInput.y) + direction * bodyTransform.up * -this.aerofoilInput.y) * Mathf.Sign(Vector3.Dot(body.velocity, bodyTransform.forward));
            }
            else
            {
                flapDirection += speedFactor * (direction * bodyTransform.forward * Mathf.Abs(this.aerofoilInput.y) + direction * bodyTransform.up * this.aerofoilInput.y) * Mathf.Sign(Vector3.Dot(body.velocity, bodyTransform.forward));
            }
            flapDirection += bodyTransform.forward * this.aerofoilInput.z;
            // At low speed a world-up term dominates, and it fades to zero as |speedFactor|
            // reaches 1.
            flapDirection += (1 - Mathf.Abs(speedFactor)) * Vector3.up + bodyTransform.forward * 0.5f;
            hasFlapInput = true;
        }
        if (Mathf.Abs(Vector3.Dot(aerofoilTransform.forward, bodyTransform.forward)) > 0.99f && Mathf.Abs(Vector3.Dot(aerofoilTransform.up, bodyTransform.up)) > 0.99f)
        {
            if (Vector3.Dot(flapOffset, bodyTransform.forward) < 0)
            {
                // Ceil(|x|) is 1 for any nonzero x and 0 when x is 0.
                flapDirection += (bodyTransform.forward * Mathf.Ceil(Mathf.Abs(this.aerofoilInput.x)) + bodyTransform.right * -this.aerofoilInput.x) * Mathf.Sign(Vector3.Dot(body.velocity, bodyTransform.forward));
            }
            else
            {
                flapDirection += (bodyTransform.forward * Mathf.Ceil(Mathf.Abs(this.aerofoilInput.x)) + bodyTransform.right * this.aerofoilInput.x) * Mathf.Sign(Vector3.Dot(body.velocity, bodyTransform.forward));
            }
            flapDirection += bodyTransform.forward * this.aerofoilInput.z;
            hasFlapInput = true;
        }
        if (hasFlapInput)
        {
            // The rotation is incremental, applied every frame about the local x axis rather than
            // set absolutely. The step is 7.5 degrees times the dot product plus the bias.
            float angle = Vector3.Dot(flapDirection.normalized, flapTransform.up) + rotationBias;
            flapTransform.Rotate(angle * 7.5f, 0, 0);
        }
    }
    IEnumerator AerofoilLoop()
    {
        while (true)
        {
            this.aerofoilInput = this.machineNode.Aerofoil.aerofoilInput;
            // The node list is queried fresh each frame, so vehicles added or removed are picked
            // up without this engine tracking them.
            FasterReadOnlyListCast<INode, VehicleNode6> nodes = this.GetNodesDatabase().QueryNodes<VehicleNode6>();
            for (int i = 0; i < nodes.Count; i = i + 1)
            {
                VehicleNode6 node = nodes[i];
                if (node.ammoComponent.disabled)
                {
                    continue;
                }
                this.UpdateSoundEffects(node);
                this.UpdateFlap(node);
            }
            // Yields for one frame, so the loop runs once per frame until it is stopped.
            yield return null;
        }
    }
}
