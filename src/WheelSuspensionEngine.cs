/*
 * Simulates wheel suspension and steering for character wheel nodes with two routines. The
 * physics-step routine raycasts the ground and computes the target suspension offset and tilt. It
 * also measures speed and derives steering for remote wheels. The per-frame routine eases the
 * visible transforms toward those targets. The physics routine writes the targets into node
 * components, and the frame routine only reads them. Both routines run while at least one node is
 * registered.
 */
using System.Collections;
using System.Diagnostics;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.Tasks;
using UnityEngine;

internal sealed class WheelSuspensionEngine : SingleNodeEngine<CharacterNode>, IQueryableNodeEngine, IEngine
{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IEngineNodeDB engineNodesDB;

        private ITaskRoutine suspensionRoutine;

        private ITaskRoutine steeringRoutine;

        /// <summary>
        /// Counts registered nodes. The routines start when the count goes from 0 to 1 and stop
        /// when it returns to 0.
        /// </summary>
        private int nodeCount;

        public WheelSuspensionEngine()
        {
            suspensionRoutine = TaskRunner.Instance.AllocateNewTaskRoutine().SetScheduler(StandardSchedulers.physicScheduler).SetEnumerator(SuspensionTick());
            steeringRoutine = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(SteeringTick());
        }

        private IEngineNodeDB GetNodesDB()
        {
            return engineNodesDB;
        }

        public IEngineNodeDB nodesDB
        {
            set => engineNodesDB = value;
        }

        protected override void Add(CharacterNode node)
        {
            // The post-increment compares the old count, so only the first node added starts the
            // routines.
            if (nodeCount++ == 0)
            {
                suspensionRoutine.Start();
                steeringRoutine.Start();
            }
        }

        protected override void Remove(CharacterNode node)
        {
            if ((nodeCount -= 1) == 0)
            {
                suspensionRoutine.Stop();
                steeringRoutine.Stop();
            }
        }

        private IEnumerator SuspensionTick()
        {
            // The first yield skips one physics step before the loop begins.
            yield return null;
            while (true)
            {
                FasterReadOnlyListCast<INode, CharacterNode> wheelNodes = GetNodesDB().QueryNodes<CharacterNode>();
                for (int i = 0; i < wheelNodes.Count; i++)
                {
                    CharacterNode wheel = wheelNodes[i];
                    if (!wheel.AmmoComponent.disabled && wheel.VisualComponent.isEnabled)
                    {
                        // Off-screen wheels are still simulated when in range, but SteeringTick
                        // skips every off-screen wheel, so their visuals stay put.
                        if (!wheel.AimComponent.offScreen || wheel.AimComponent.inRange)
                        {
                            UpdateSuspension(wheel);
                            // Uses fixedDeltaTime because this routine runs on the physics
                            // scheduler.
                            UpdateSpeed(wheel, Time.fixedDeltaTime);
                            UpdateRemoteSteering(wheel);
                        }
                    }
                }

                yield return null;
            }
        }

        private IEnumerator SteeringTick()
        {
            while (true)
            {
                FasterReadOnlyListCast<INode, CharacterNode> wheelNodes = GetNodesDB().QueryNodes<CharacterNode>();
                for (int i = 0; i < wheelNodes.Count; i++)
                {
                    CharacterNode wheel = wheelNodes[i];
                    if (!wheel.AmmoComponent.disabled && wheel.VisualComponent.isEnabled && !wheel.AimComponent.offScreen)
                    {
                        ApplyWheelTransforms(wheel, Time.deltaTime);
                    }
                }

                yield return null;
            }
        }

        private void UpdateSuspension(CharacterNode wheel)
        {
            float maxDistance;
            float backTrack;
            StateData state = wheel.StateComponent;
            Vector3 up;
            float frontDistance;
            float rearDistance;
            InventoryData2 suspension;
            Transform wheelTransform = wheel.PositionComponent.Transform;
            up = wheelTransform.up;
            float offset = state.raycastOffset;
            Vector3 forwardOffset = wheelTransform.forward * offset;
            backTrack = state.raycastBackTrack;
            // Rays start backTrack above the raycast point along the wheel's up axis and reach
            // maxDistance + backTrack, so ground slightly above the contact point is still found.
            Vector3 origin = state.raycastPoint.position + (backTrack * up);
            maxDistance = state.raycastDist;
            bool frontGrounded;
            bool rearGrounded;
            float averageDistance;
            float extension;
            float tiltAngle;
            RaycastHit frontHit;
            // Two rays, shifted forward and back by raycastOffset, measure the ground under the
            // front and the rear of the wheel.
            frontGrounded = Physics.Raycast(origin + forwardOffset, -up, out frontHit, maxDistance + backTrack, PhysicsLayers.HoverMask);
            RaycastHit rearHit;
            rearGrounded = Physics.Raycast(origin - forwardOffset, -up, out rearHit, maxDistance + backTrack, PhysicsLayers.HoverMask);
            frontDistance = maxDistance;
            rearDistance = maxDistance;
            if (frontGrounded)
            {
                // The back-tracked length is subtracted and the result clamped. For example,
                // backTrack 0.2, maxDistance 1 and a hit at 0.7 give 0.5. A missed ray counts as
                // fully extended at maxDistance.
                frontDistance = Mathf.Clamp(frontHit.distance - backTrack, 0f, maxDistance);
            }

            if (rearGrounded)
            {
                rearDistance = Mathf.Clamp(rearHit.distance - backTrack, 0f, maxDistance);
            }

            averageDistance = (frontDistance + rearDistance) * 0.5f;
            suspension = wheel.InventoryComponent;
            // The average distance as a fraction of travel, clamped to 0..1. For example,
            // distances 0.5 and 0.3 with travel 0.8 give 0.5, halfway between the compressed and
            // extended offsets.
            extension = Mathf.Clamp01(averageDistance / suspension.travel);
            wheel.InventoryComponent.localPosition = Vector3.Lerp(suspension.compressedOffset, suspension.extendedOffset, extension);
            // The tilt comes from the front-rear difference over the 2 * offset ray spacing and is
            // converted from radians to degrees. For example, 0.5 and 0.3 with offset 0.1 give 45
            // degrees about the local right axis.
            tiltAngle = Mathf.Atan2(frontDistance - rearDistance, 2f * offset);
            wheel.TargetComponent.currentRotation = Quaternion.AngleAxis(tiltAngle * 57.29578f, Vector3.right);
            wheel.AnimationComponent.grounded = frontGrounded || rearGrounded;
        }

        private void UpdateRemoteSteering(CharacterNode wheel)
        {
            // Steering is derived here only for wheels that are neither AI-driven nor local.
            if (!wheel.HealthComponent.IsAiDriven() && !wheel.HealthComponent.IsLocal())
            {
                UpdateSteering(wheel);
            }
        }

        private void UpdateSpeed(CharacterNode wheel, float deltaTime)
        {
            Transform wheelTransform = wheel.PositionComponent.Transform;
            // Velocity comes from the position change since the last physics step. Its component
            // along the rigidbody's forward axis is negative when reversing.
            Vector3 velocity = (wheelTransform.position - wheel.EffectComponent.prevPosition) / deltaTime;
            wheel.EffectComponent.prevPosition = wheelTransform.position;
            wheel.PhysicsComponent.currentSpeed = Vector3.Dot(velocity, wheel.MovementComponent.rb.transform.forward);
        }

        private void UpdateSteering(CharacterNode wheel)
        {
            float steeringAngle;
            Quaternion rotation = wheel.MovementComponent.rb.rotation;
            float maxAngle;
            // The rigidbody's yaw change since the last step, mapped from 0..360 to -180..180. For
            // example, 350 becomes -10.
            steeringAngle = (rotation * Quaternion.Inverse(wheel.EffectComponent.prevRotation)).eulerAngles.y;
            if (steeringAngle > 180f)
            {
                steeringAngle -= 360f;
            }

            // The sign flips for wheels on the positive side and flips again when moving backward,
            // so the two flips together cancel.
            if (wheel.WeaponComponent.zSide == WheelSide.Pos)
            {
                steeringAngle = -steeringAngle;
            }

            if (wheel.PhysicsComponent.currentSpeed < 0f)
            {
                steeringAngle = -steeringAngle;
            }

            maxAngle = wheel.TeamComponent.maxSteeringAngle;
            // The yaw change is scaled by steeringSpeed * 0.1 and clamped to ±maxSteeringAngle.
            // For example, a change of 10 with speed 5 and max 30 gives 5.
            steeringAngle = Mathf.Clamp(steeringAngle * wheel.TeamComponent.steeringSpeed * 0.1f, -maxAngle, maxAngle);
            wheel.TeamComponent.currentSteeringAngle = steeringAngle;
            wheel.EffectComponent.prevRotation = rotation;
        }

        private void ApplyWheelTransforms(CharacterNode wheel, float deltaTime)
        {
            Transform steeringTransform;
            Transform suspensionTransform = wheel.ShieldComponent.suspensionTransform;
            Transform hingeTransform;
            Vector3 targetPosition = wheel.InventoryComponent.localPosition;
            // Each visual transform moves halfway toward its target every frame. For example, 0
            // toward 1 gives 0.5, then 0.75.
            suspensionTransform.localPosition = Vector3.Lerp(suspensionTransform.localPosition, targetPosition, 0.5f);
            hingeTransform = wheel.ShieldComponent.hingeTransform;
            Quaternion targetRotation = wheel.TargetComponent.currentRotation;
            hingeTransform.localRotation = Quaternion.Slerp(hingeTransform.localRotation, targetRotation, 0.5f);
            steeringTransform = wheel.ShieldComponent.steeringNodeTransform;
            // The steering node is optional. Wheels without one get only suspension and tilt.
            if (steeringTransform != null)
            {
                Quaternion steeringRotation = Quaternion.AngleAxis(wheel.TeamComponent.currentSteeringAngle, Vector3.up);
                steeringTransform.localRotation = Quaternion.Slerp(steeringTransform.localRotation, steeringRotation, 0.5f);
            }
        }
}
