/*
 * Simulates wheels for PlayerEntityNode2 nodes with two task routines: one on the physics
 * scheduler updates grounding, wheel speed and steering, and one on the default scheduler moves
 * the suspension, steering and spin transforms. Both routines start when the first node is added
 * and stop when the last one is removed. They query the node DB on every step, so nodesDB must be
 * set before the first Add. The physics step writes distanceToGround, wheelSpeed and
 * currentSteeringAngle, which the render step then reads.
 */
using System.Collections;
using Svelto.ECS;
using Svelto.Tasks;
using UnityEngine;

sealed class WheelEngine : SingleNodeEngine<PlayerEntityNode2>, IQueryableNodeEngine
{
    IEngineNodeDB _nodesDB;
    ITaskRoutine _physicsTask;
    ITaskRoutine _renderTask;
    /// <summary>
    /// Live node count: routines start on the change from 0 to 1 and stop on the change from 1 to
    /// 0.
    /// </summary>
    int _nodeCount;

    public WheelEngine()
    {
        _physicsTask = TaskRunner.Instance.AllocateNewTaskRoutine().SetScheduler(StandardSchedulers.physicScheduler).SetEnumerator(FixedStepUpdate());
        _renderTask = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(RenderUpdate());
    }

    IEngineNodeDB GetNodesDB()
    {
        return _nodesDB;
    }

    public IEngineNodeDB nodesDB
    {
        set { _nodesDB = value; }
    }

    protected override void Add(PlayerEntityNode2 node)
    {
        if (_nodeCount++ == 0)
        {
            _physicsTask.Start();
            _renderTask.Start();
        }
    }

    protected override void Remove(PlayerEntityNode2 node)
    {
        if (--_nodeCount == 0)
        {
            _physicsTask.Stop();
            _renderTask.Stop();
        }
    }

    IEnumerator FixedStepUpdate()
    {
        // The first step yields once before any node query.
        yield return null;

        while (true)
        {
            var nodes = GetNodesDB().QueryNodes<PlayerEntityNode2>();
            for (int i = 0; i < nodes.Count; i++)
            {
                PlayerEntityNode2 node = nodes[i];
                if (!node.Component05.disabled && node.Component18.isEnabled)
                {
                    // Off-screen wheels keep being simulated while they are in range; disabled or
                    // not-enabled nodes are skipped.
                    if (!node.Component06.offScreen || node.Component06.inRange)
                    {
                        UpdateGrounding(node);
                        UpdateWheelSpeed(node, Time.fixedDeltaTime);
                        UpdateSteering(node);
                    }
                }
            }
            yield return null;
        }
    }

    IEnumerator RenderUpdate()
    {
        yield return null;

        while (true)
        {
            var nodes = GetNodesDB().QueryNodes<PlayerEntityNode2>();
            for (int i = 0; i < nodes.Count; i++)
            {
                PlayerEntityNode2 node = nodes[i];
                // Visuals update only for on-screen wheels, even when their physics still runs.
                if (!node.Component05.disabled && node.Component18.isEnabled && !node.Component06.offScreen)
                    UpdateWheelVisuals(node, Time.deltaTime);
            }
            yield return null;
        }
    }

    void UpdateGrounding(PlayerEntityNode2 node)
    {
        Transform wheel = node.Component02.Transform;
        RaycastHit hit;
        float distance = node.Component14.fullSuspensionDistance;
        // Casts along the rigidbody's down direction up to full suspension length; a miss leaves
        // the distance at that full length.
        bool grounded = Physics.Raycast(wheel.position, -node.Component03.rb.transform.up, out hit,
            node.Component14.fullSuspensionDistance, PhysicsLayers.WalkMask);
        if (grounded)
            distance = hit.distance;

        // The grounded flag is written only for wheels that are not the local player's; for the
        // local player it is left as it was.
        if (!node.Component01.IsLocalPlayer())
            node.Component17.grounded = grounded;
        node.Component17.distanceToGround = distance;
    }

    void UpdateSteering(PlayerEntityNode2 node)
    {
        // Steering is derived only for wheels driven neither by AI nor by the local player.
        if (!node.Component01.IsAiDriven() && !node.Component01.IsLocalPlayer())
            ComputeSteeringAngle(node);
    }

    void ComputeSteeringAngle(PlayerEntityNode2 node)
    {
        Quaternion rotation = node.Component03.rb.rotation;
        // Yaw change since the last step, mapped into -180 to 180, so 350 becomes -10. It is
        // negated for back wheels and for reverse speed, then scaled and clamped: 10 times
        // steeringSpeed 20 times 0.1 is 20, which clamps to a max of 15.
        float angle = (rotation * Quaternion.Inverse(node.Component08.prevRotation)).eulerAngles.y;
        if (angle > 180f)
            angle -= 360f;
        if (node.Component04.zSide == WheelSide.Back)
            angle = -angle;
        if (node.Component10.wheelSpeed < 0f)
            angle = -angle;

        float maxAngle = node.Component07.maxSteeringAngle;
        angle = Mathf.Clamp(angle * node.Component07.steeringSpeed * 0.1f, -maxAngle, maxAngle);
        node.Component07.currentSteeringAngle = angle;
        node.Component08.prevRotation = rotation;
    }

    void UpdateWheelSpeed(PlayerEntityNode2 node, float deltaTime)
    {
        Transform wheel = node.Component02.Transform;
        float speed = 0f;
        // The speed from the previous step is saved first, so the airborne branch integrates from
        // it.
        node.Component08.prevSpeed = node.Component10.wheelSpeed;

        if (!node.Component17.grounded)
        {
            float previousSpeed = node.Component08.prevSpeed;
            float change = 0f;
            // Forward is checked first, so pressing both Forward and Back accelerates forward.
            if (node.Component15.cubeInput.Forward || node.Component15.cubeInput.Back)
            {
                float direction = node.Component15.cubeInput.Forward ? 1f : -1f;
                change = node.Component11.acceleration * deltaTime * direction;
            }
            else
            {
                float direction = previousSpeed > 0f ? -1f : 1f;
                // Braking moves toward zero without passing it: previous 0.5 with brake 20 and dt
                // 0.02 loses min(0.4, 0.5), leaving 0.1.
                change = Mathf.Min(node.Component19.brakeForce * deltaTime, Mathf.Abs(previousSpeed)) * direction;
            }
            speed = previousSpeed + change;
            float maxSpeed = node.Component12.maxSpeed;
            speed = Mathf.Clamp(speed, -maxSpeed, maxSpeed);
        }
        else
        {
            // On the ground, speed is the wheel's displacement since the last step, projected on
            // the rigidbody's forward axis.
            Vector3 velocity = (wheel.position - node.Component08.prevPosition) / deltaTime;
            speed = Vector3.Dot(velocity, node.Component03.rb.transform.forward);
        }

        // prevPosition is updated in both branches, so switching back to the grounded branch
        // measures only one step of movement.
        node.Component08.prevPosition = wheel.position;
        node.Component10.wheelSpeed = speed;
    }

    void UpdateWheelVisuals(PlayerEntityNode2 node, float deltaTime)
    {
        Transform wheel = node.Component02.Transform;
        // Clamped so the suspension never sits beyond its full length or above the wheel.
        float distanceToGround = Mathf.Clamp(node.Component17.distanceToGround, 0f, node.Component14.fullSuspensionDistance);

        Transform suspension = node.Component09.suspensionTransform;
        if (suspension != null)
        {
            // Shifts along the wheel's up by the forward offset, then down along the rigidbody's
            // up by the ground distance minus the wheel radius.
            Vector3 position = wheel.position + wheel.up * node.Component14.wheelForwardOffset
                - (distanceToGround - node.Component13.wheelRadius) * node.Component03.rb.transform.up;
            suspension.position = position;
        }

        Transform steeringNode = node.Component09.steeringNodeTransform;
        if (steeringNode != null)
        {
            Quaternion targetRotation = Quaternion.AngleAxis(node.Component07.currentSteeringAngle, Vector3.up);
            steeringNode.localRotation = Quaternion.Slerp(steeringNode.localRotation, targetRotation, 0.8f);
        }

        Transform wheelToRotate = node.Component09.wheelToRotateTransform;
        if (wheelToRotate != null)
        {
            // The sign mirrors spin for wheels facing opposite sides. Speed 2 with inverse
            // circumference 0.5 gives 1 revolution per second, which is 7.2 degrees at dt 0.02.
            float side = Mathf.Sign(Vector3.Dot(wheel.up, node.Component03.rb.transform.right));
            float revolutions = node.Component10.wheelSpeed * node.Component13.inverseCircumference * side;
            wheelToRotate.Rotate(node.Component16.GetRotationAxis(), revolutions * 360f * deltaTime, Space.Self);
        }
    }
}
