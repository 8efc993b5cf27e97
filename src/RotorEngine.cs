/*
 * Animates the rotor parts of vehicles on every tick. For each vehicle movement node it eases the
 * movement rate toward its limit. Then, for each rotor node belonging to that vehicle, it spins,
 * tilts and positions the dust effect of active on-screen rotors, or fades out the dust of
 * disabled or off-screen ones. A rotor is matched to a vehicle by comparing its graphics vehicle
 * id with the movement node's ID, so every rotor is checked against every vehicle. Nodes come from
 * nodesDB on each tick, and the camera tracker injected as Physics decides the tilt mapping used
 * while aiming.
 */
using Svelto.ECS;
using Svelto.ECS.Schedulers;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;
using Simulation;
using Svelto.DataStructures;
using Simulation.Hardware.Movement;
using Simulation.Hardware.Movement.Rotors;
using Simulation.Hardware;


sealed class RotorEngine : IQueryableNodeEngine, ITickable
{
    /// <summary>
    /// Because this property is named Physics, calls to Unity's physics API inside this class have
    /// to use the full UnityEngine.Physics name.
    /// </summary>
    [Inject]
    internal CameraAlignmentTracker Physics { private get; set; }

    public void Tick(float deltaSec)
    {
        // Both lists are queried fresh on each tick, so nodes added or removed between ticks are
        // picked up.
        var injectableNodeB = nodesDB.QueryNodes<VehicleMovementInputNode>();
        var engineNodeA = nodesDB.QueryNodes<TankOpositeQadRotorNode>();

        for (var i = 0; i < injectableNodeB.Count; i++)
        {
            VehicleMovementInputNode injectableNode = injectableNodeB[i];
            EngineSoundParams movementCore = injectableNode.movementCoreComponent;

            // Moves the rate toward the limit by at most offset * deltaSec without overshooting.
            // Example: rate 0.2, limit 1, offset 2 and deltaSec 0.1 give a step of min(0.2, 0.8) =
            // 0.2, so the new rate is 0.4. Once the rate equals the limit, the step is zero.
            movementCore.SetRate(movementCore.GetRate() +
                Mathf.Sign(movementCore.GetLimit() - movementCore.GetRate()) *
                Mathf.Min(movementCore.GetOffset() * deltaSec,
                    Mathf.Abs(movementCore.GetLimit() - movementCore.GetRate())));

            for (var j = 0; j < engineNodeA.Count; j++)
            {
                TankOpositeQadRotorNode node = engineNodeA[j];

                // While the vehicle is stunned, its rotors are left alone for this tick: no spin,
                // tilt or dust update, and no dust fade either.
                var isStunned = injectableNode.stunderComponent.stunned;
                if (!isStunned)
                {
                    if (node.rotorGraphicsComponent.GetVehicleID() == injectableNode.ID && !node.rotorOperationComponent.disabled && !node.rotorDisableGraphicsComponent.offScreen)
                    {
                        AdjustSpinSpeed(node, movementCore.GetRate());
                        TiltTowardsMovementDirection(injectableNode, node, deltaSec);
                        UpdateRotorParticleSystem(node);
                    }
                    else if (node.rotorGraphicsComponent.GetVehicleID() == injectableNode.ID)
                    {
                        // Disabled or off-screen rotors of this vehicle have their dust turned off
                        // each tick. DisableParticleSystem's flag keeps the repeats cheap.
                        DisableParticleSystem(node);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Blends the slow and fast per-frame spin rates using vehicleSpeed clamped to 0..1. At 0.25,
    /// the result is 0.75 of the slow rate plus 0.25 of the fast rate, and spinDirection sets the
    /// sign. The angle is applied once per call and is not scaled by time.
    /// </summary>
    void AdjustSpinSpeed(TankOpositeQadRotorNode node, float vehicleSpeed)
    {
        var rGraphics = node.rotorClampGraphicsComponent.rotorGraphics;
        // Rotors without a spinning pivot are skipped.
        if (node.rotorSpinningPivotComponent.spinningPivot != null)
        {
            var speed = Mathf.Clamp01(1f - vehicleSpeed) * rGraphics.rotateRatePerFrame +
                         Mathf.Clamp01(vehicleSpeed) * rGraphics.rotateRateFastPerFrame;
            speed *= rGraphics.spinDirection;
            node.rotorSpinningPivotComponent.spinningPivot.Rotate(0, speed, 0);
        }
    }

    /// <summary>
    /// Builds a local direction from the input flags and turns it into world space with the vehicle
    /// rigidbody's rotation. That direction becomes the axis of a tiltAmount-degree target
    /// rotation. The stored forwardTiltRotation turns toward the target by at most tiltRate *
    /// deltaSec degrees, so the tilt eases in over several ticks.
    /// </summary>
    void TiltTowardsMovementDirection(VehicleMovementInputNode vehicleMotionNode,
        TankOpositeQadRotorNode rotorNode, float deltaSec)
    {
        var rotorData = rotorNode.rotorDataComponent.rotorData;
        var rGraphics = rotorNode.rotorClampGraphicsComponent.rotorGraphics;
        var tilt = rotorNode.rotorTiltPivotComponent.tiltPivot;

        // Only vertical rotors that have a tilt pivot are tilted.
        if (tilt != null && rotorData.IsVertical)
        {
            var camDir = Vector3.zero;
            var input = vehicleMotionNode.playerInputMovementComponent;

            // Flags five and six add right and left respectively; if both are set, they cancel
            // out.
            if (input.GetFlagFive())
            {
                camDir += Vector3.right;
            }

            if (input.GetFlagSix())
            {
                camDir += Vector3.left;
            }

            // The hover-tank mapping is used only while aiming and when the camera tracker reports
            // camera control.
            if (vehicleMotionNode.playerInputShootingComponent.IsAiming() && Physics.IsCameraControl())
            {
                camDir += HoverTankRotorMovementApplication(vehicleMotionNode, rotorData);
            }
            else
            {
                camDir += NormalRotorMovementApplication(vehicleMotionNode, rotorData);
            }
          
            var dir = vehicleMotionNode.velocityAccelerationComponent.rb.transform.rotation * camDir;

            var reqRotation = Quaternion.AngleAxis(rGraphics.tiltAmount, dir);

            rGraphics.forwardTiltRotation = Quaternion.RotateTowards(
                rGraphics.forwardTiltRotation,
                reqRotation,
                rGraphics.tiltRate * deltaSec);

            // Resetting to identity first makes the world-space rotation absolute, rather than
            // adding onto the previous tick's tilt.
            tilt.localRotation = Quaternion.identity;
            tilt.Rotate(rGraphics.forwardTiltRotation.eulerAngles, Space.World); 
        }
    }

    /// <summary>
    /// Flags three and four map to opposite directions, and the mapping swaps when the rotor is
    /// flipped. With both flags set, the result is zero.
    /// </summary>
    private Vector3 NormalRotorMovementApplication(VehicleMovementInputNode vehicleMotionNode, CubeFaceData rotorData)
    {
        var camDir = Vector3.zero;
        var input = vehicleMotionNode.playerInputMovementComponent;
        if (input.GetFlagThree())
        {
            if (rotorData.IsFlipped)
            {
                camDir += Vector3.forward; // Forward
            }
            else 
            {
                camDir += Vector3.back; // Backward 
            }
        }

        if (input.GetFlagFour())
        {
            if (rotorData.IsFlipped)
            {
                camDir += Vector3.back; // Backward
            }
            else
            {
                camDir += Vector3.forward; // Forward
            }
        }

        return camDir;
    }

    /// <summary>
    /// Flags three and four map to back and forward whether or not the rotor is flipped. The
    /// camera-pitch term is added only when the tracker reports pitch above 1. Its sign chooses
    /// forward or back, inverted for flipped rotors, and a signed angle of exactly zero adds
    /// nothing.
    /// </summary>
    private Vector3 HoverTankRotorMovementApplication(VehicleMovementInputNode vehicleMotionNode, CubeFaceData rotorData)
    {
        var camDir = Vector3.zero;
        var input = vehicleMotionNode.playerInputMovementComponent;

        if (input.GetFlagThree())
        {
            camDir += Vector3.back; // Backward 
        }

        if (input.GetFlagFour())
        {
            camDir += Vector3.forward; // Forward
        }

        if (Physics.IsPitchAbove(1f))
        {
            var verticalInput = Physics.GetSignedAngle();
            if (verticalInput > 0)
            {
                if (rotorData.IsFlipped)
                {
                    camDir += Vector3.back; // Backward
                }
                else
                {
                    camDir += Vector3.forward; // Forward
                }
            }
            else if (verticalInput < 0)
            {
                if (rotorData.IsFlipped)
                {
                    camDir += Vector3.forward; // Forward
                }
                else
                {
                    camDir += Vector3.back; // Backward
                }
            }
        }

        return camDir;
    }

    /// <summary>
    /// Casts one ray along the rotor's down axis and one along its up axis, each limited to
    /// effectDistance on the hover mask. The dust effect is placed at the nearer hit, facing into
    /// the surface.
    /// </summary>
    void UpdateRotorParticleSystem(TankOpositeQadRotorNode node)
    {
        var rGraphics = node.rotorClampGraphicsComponent.rotorGraphics;
        var particleSystemRayTransform = rGraphics.particleSystemRayTransform;
        if (particleSystemRayTransform != null)
        {
            RaycastHit groundHit;
            RaycastHit ceilingHit;

            var position = node.rotorRayComponent.rayObject.Transform.position;
            var ray = -node.rotorRayComponent.rayObject.Transform.up;

            bool groundHappened = UnityEngine.Physics.Raycast(position, ray, out groundHit, rGraphics.effectDistance, PhysicsLayers.HoverMask);
            bool ceilingHappened = UnityEngine.Physics.Raycast(position, -ray, out ceilingHit, rGraphics.effectDistance, PhysicsLayers.HoverMask);

            var hit = groundHit;
            if (groundHappened || ceilingHappened)
            {
                //Pick the shortest collision ray. If one ray did not collide, pick the other one.
                if (groundHappened != ceilingHappened)
                {
                    hit = groundHappened ? groundHit : ceilingHit;
                }
                else
                {
                    // If both distances are equal, the ground hit is used.
                    hit = groundHit.distance <= ceilingHit.distance ? groundHit : ceilingHit;
                }

                // Clearing the flag allows DisableParticleSystem to fade the dust again later.
                rGraphics.particleSystemDisabled = false;

                particleSystemRayTransform.position = hit.point;

                // Looking at a point behind the surface, along the negative normal, points the
                // transform's forward into the surface before the configured extra rotation is
                // applied.
                particleSystemRayTransform.LookAt(particleSystemRayTransform.position - hit.normal);
                particleSystemRayTransform.Rotate(rGraphics.effectRotation, UnityEngine.Space.Self);

                for (int j = 0; j < rGraphics.particleSystemDustEffects.Length; j++)
                {
                    var particleSystem = rGraphics.particleSystemDustEffects[j];

                    if (particleSystem != null)
                    {
                        var color = particleSystem.startColor;
                        // Dust fades linearly with distance. A hit 3 units away with
                        // effectDistance 10 gives alpha 0.7, and a hit at the full distance gives
                        // 0.
                        color.a = Mathf.Clamp01(1f - hit.distance / rGraphics.effectDistance);
                        particleSystem.startColor = color;
                    }
                }
            }
            else
            {
                DisableParticleSystem(node);
            }
        }
    }

    /// <summary>
    /// Sets the start-color alpha of every non-null dust effect to zero, but only once. The
    /// particleSystemDisabled flag skips this work until UpdateRotorParticleSystem clears it again.
    /// </summary>
    void DisableParticleSystem(TankOpositeQadRotorNode node)
    {
        var rGraphics = node.rotorClampGraphicsComponent.rotorGraphics;
        if (rGraphics.particleSystemDisabled == false)
        {
            rGraphics.particleSystemDisabled = true;

            for (int j = 0; j < rGraphics.particleSystemDustEffects.Length; j++)
            {
                var particleSystem = rGraphics.particleSystemDustEffects[j];

                if (particleSystem != null)
                {
                    var color = particleSystem.startColor;
                    color.a = 0f;
                    particleSystem.startColor = color;
                }
            }
        }
    }
	
    /// <summary>
    /// Set from outside this class; Tick reads it without a null check, so it has to be assigned
    /// before the first Tick.
    /// </summary>
    public IEngineNodeDB nodesDB { private get { return _nodesDB; } set { _nodesDB = value; } }
	IEngineNodeDB _nodesDB;
}
