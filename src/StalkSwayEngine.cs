/*
 * Animates balloon stalk joints as a damped spring on every frame. Ready starts an endless
 * coroutine that updates every BalloonNode in the node database while the time scale is above 0.9.
 * Each update reads the first joint's rotation, adds a pull back toward upright and a force from
 * the body's acceleration, damps the stored velocity, and writes the clamped result to all joints.
 * Per-balloon velocity, last position and last time live on the node and carry over between
 * frames.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.Tasks;
using UnityEngine;
using Debug = UnityEngine.Debug;

sealed class StalkSwayEngine : IQueryableNodeEngine, ICallBackOnAddEngine
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IEngineNodeDB nodeDB;

    public StalkSwayEngine()
    {
    }

    public IEngineNodeDB GetNodeDB()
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

    public void Ready()
    {
        this.SwayLoop().Run();
    }

    IEnumerator SwayLoop()
    {
        while (true)
        {
            // At a time scale of 0.9 or less, such as 0 when paused or 0.5 in slow motion, every
            // stalk freezes in its last pose; nothing is reset.
            if (Time.timeScale > 0.9f)
            {
                FasterReadOnlyListCast<INode, BalloonNode> nodes = this.GetNodeDB().QueryNodes<BalloonNode>();
                foreach (BalloonNode node in nodes)
                {
                    this.UpdateSway(node);
                }
            }
            yield return null;
        }
    }

    void UpdateSway(BalloonNode node)
    {
        // Skipped balloons also keep their old lastTime, so when they return, the first lateral
        // velocity is measured across the whole skipped interval.
        if (!node.Velocity.offScreen && node.Position.enabled)
        {
            Vector3 velocity;
            // Only the first joint is read, and every joint gets the same target, so the joints
            // stay in step.
            Vector3 rotation = this.NormalizeAngles(node.Balloon.joints[0].localRotation.eulerAngles);            
            velocity = node.Balloon.stalkRotationVelocity;
            float spring = node.Balloon.springStength;
            float damping = node.Balloon.damping;                        
            velocity += this.SpringForce(spring, rotation);            
            velocity += this.LateralForce(node);            
            // Damping scales the whole velocity each frame, so a value of 0.9 leaves about 0.35 of
            // it after ten frames with no forces.
            velocity *= damping;
            node.Balloon.stalkRotationVelocity = velocity;
            // Velocity is added straight to the angle in degrees per frame, with no deltaTime
            // scaling.
            Vector3 target = rotation + velocity;            
            foreach (Transform joint in node.Balloon.joints)
            {
                joint.localEulerAngles = this.ClampRotation(target);
            }
        }
    }

    /// <summary>
    /// Moves angles above 180 into the negative range, so 350 becomes -10. This lets the spring see
    /// the shortest deviation from 0; values of 180 or less pass through unchanged.
    /// </summary>
    Vector3 NormalizeAngles(Vector3 angles)
    {
        Vector3 result = angles;
        if (result.x % 360f > 180f)
        {
            result.x = result.x % 360f - 360f;
        }
        if (result.y % 360f > 180f)
        {
            result.y = result.y % 360f - 360f;
        }
        if (result.z % 360f > 180f)
        {
            result.z = result.z % 360f - 360f;
        }
        return result;
    }

    Vector3 SpringForce(float strength, Vector3 angles)
    {
        // The force grows with the square of the angle and points back toward 0; y is always 0.
        // For x = 10 and strength 2, the x force is 100 * -1 * 2 * 0.01 = -2.
        return new Vector3(Mathf.Pow(angles.x, 2f) * -Mathf.Sign(angles.x) * strength * 0.01f, 0f, Mathf.Pow(angles.z, 2f) * -Mathf.Sign(angles.z) * strength * 0.01f);
    }

    Vector3 LateralForce(BalloonNode node)
    {
        Transform transform;        
        Vector3 velocity;
        Vector3 lastPos = node.Balloon.lastPos;
        float lastTime = node.Balloon.lastTime;        
        float influence;
        Vector3 acceleration;
        Vector3 lastVelocity = node.Balloon.lastVelocity;
        transform = node.Stats.Transform;        
        influence = node.Balloon.lateralInfluence;        
        // Velocity here is last position minus current position, so it points against the motion.
        // Acceleration is the previous velocity minus the new one. Its parts along -forward and
        // right become the x and z rotation forces.
        if (lastPos != transform.position)
        {
            velocity = Vector3.zero;
            // Avoids dividing by zero when the position changes twice within the same Time.time.
            if (Time.time - lastTime > 0f)
            {
                velocity = (lastPos - transform.position) / (Time.time - lastTime);
            }
            acceleration = lastVelocity - velocity;            
            node.Balloon.lastVelocity = velocity;
            node.Balloon.lastTime = Time.time;
            node.Balloon.lastPos = transform.position;
            float forward = Vector3.Dot(acceleration, -transform.forward) * influence;
            float lateral = Vector3.Dot(acceleration, transform.right) * influence;            
            return new Vector3(forward, 0f, lateral);
        }
        // When the body is standing still, only the time is refreshed; lastVelocity is kept, so
        // the next movement is compared with the last measured velocity.
        node.Balloon.lastTime = Time.time;
        return Vector3.zero;
    }

    Vector3 ClampRotation(Vector3 rotation)
    {
        // Limits tilt to ±18 degrees on x and z and forces y to 0. The clamped pose is what the
        // next frame reads back, so the stored velocity can grow but the pose cannot leave this
        // range.
        Vector3 clamped = new Vector3(Mathf.Clamp(rotation.x, -18f, 18f), 0f, Mathf.Clamp(rotation.z, -18f, 18f));        
        return clamped;
    }
}
