/*
 * Aims turrets each tick. Add caches a turret's node set and stores its mount and barrel base
 * local rotations in its IAimController. For each active, unstunned turret that is on screen or
 * the local player's, Tick finds an aim direction and turns it into a target azimuth and elevation
 * in mount space. It then steps the current angles toward the targets at motor speed and rebuilds
 * the transforms. The IAimController holds the per-turret angles in radians between frames:
 * current azimuth in AimSpread, current elevation in AimRecoil, and the targets in AimSmoothing
 * and AimRange.
 */
using System;
using UnityEngine;

using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.Ticker.Legacy;

using Simulation.Hardware.Weapons;

internal sealed class TurretAimEngine : ITickable, INodesEngine, IQueryableNodeEngine
{
    IEngineNodeDB _nodesDB;
    /// <summary>
    /// Turrets currently aimed: Add fills this list, Remove empties it, and order is not kept.
    /// </summary>
    FasterList<EntityNodeSet> _nodes = new FasterList<EntityNodeSet>(100);

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(EntityNodeSet) };
    }

    public void Add(INode obj)
    {
        EntityNodeSet cacheTurretAimNode = obj as EntityNodeSet;
        this._nodes.Add(cacheTurretAimNode);

        // Raycast range is set here and again on every tick, so changes to maxRange are picked up.
        cacheTurretAimNode.Slot07.GetRaycast().SetMaxRange((float)cacheTurretAimNode.Slot09.maxRange);

        IAimController angleData = cacheTurretAimNode.Slot06;

        MountTransforms turretParts = cacheTurretAimNode.Slot04;

        // Base local rotations. updateRotation resets to them each frame and applies the angles on
        // top, so angles are absolute rather than accumulated.
        angleData.SetAimRotation(turretParts.GetMountTransform().localRotation);

        if (turretParts.GetBarrelTransform() != null)
        {
            angleData.SetAimOffsetRotation(turretParts.GetBarrelTransform().localRotation);
        }

        if (cacheTurretAimNode.Slot03.verticalAngleOffset != 0f)
        {
            // Degrees to radians, negated to match CalculateTurretAngles, which stores elevation
            // negated; a 10° offset becomes -0.1745 rad. updateRotation shows it at once, before
            // the first tick.
            angleData.SetAimRecoil(-cacheTurretAimNode.Slot03.verticalAngleOffset * 0.0174532924f);
            angleData.SetAimRange(angleData.GetAimSpread());
            updateRotation(cacheTurretAimNode.Slot04, angleData);
        }
    }

    public void Remove(INode obj)
    {
        this._nodes.UnorderedRemove(obj as EntityNodeSet);
    }

    public void Tick(float deltaSec)
    {
        for (int i = 0; i < this._nodes.Count; i++)
        {
            var activeTurret = this._nodes[i];

            StunnableNode controlData;
            // A turret is skipped if its machine has no StunnableNode in the database, or if it is
            // disabled or inactive.
            if (this.GetNodesDatabase().TryQueryNode<StunnableNode>(activeTurret.Slot11.GetMachineId(), out controlData) == true && !activeTurret.Slot13.disabled && activeTurret.Slot08.IsActive() == true)
            {
                // Off-screen turrets stay frozen unless they belong to the local player, and
                // stunned machines hold their aim.
                if ((!activeTurret.Slot12.offScreen || activeTurret.Slot11.IsLocalPlayer()) && controlData.stunComponent.stunned == false)
                {
                    WeaponRaycast weaponRaycast = activeTurret.Slot07.GetRaycast();
                    weaponRaycast.SetMaxRange((float)activeTurret.Slot09.maxRange);
                    activeTurret.Slot06.SetAimTarget(weaponRaycast.targetPoint);

                    //get turret point
                    bool flag = false;
                    // The flag reports whether a vertical limit clamped the direction.
                    Vector3 point = this.GetCrosshairWorldPoint(activeTurret, out flag);
                    this.ApplyAngles(activeTurret, point, flag);
                }
            }
        }
    }

    /// <summary>
    /// Returns a direction, not a position: either from barrel (or mount, without a barrel) to aim
    /// point, or the raycast's free forward. angleLimitFlag reports whether any vertical clamp was applied.
    /// </summary>
    Vector3 GetCrosshairWorldPoint(EntityNodeSet turret, out bool angleLimitFlag)
    {
        angleLimitFlag = false;

        WeaponRaycast weaponRaycast = turret.Slot07.GetRaycast();

        Vector3 point;
        Vector3 aimPoint = weaponRaycast.aimPoint;
        // Machines not under local control always aim at the aim point, because the free-forward
        // direction applies only to the controlling player. A turret without a barrel aims from
        // its mount.
        if (turret.Slot06.aimToPoint || !turret.Slot11.IsInControl())
        {
            // The difference is left unnormalized; later steps normalize it where angles are
            // needed.
            point = aimPoint - (turret.Slot04.GetBarrelTransform() != null ? turret.Slot04.GetBarrelTransform() : turret.Slot04.GetMountTransform()).position;
        }
        else
        {
            point = weaponRaycast.GetHitFreeForward();
        }

        var info = turret.Slot03;
        float verticalAngleOffset = info.verticalAngleOffset;
        float verticalAngleMultiplier = info.verticalAngleMultiplier;

        // Skipped when the settings are neutral (offset 0, multiplier 1), which leaves the
        // direction unchanged.
        if (verticalAngleOffset != 0f || verticalAngleMultiplier != 1f)
        {
            point = GetAdjustedPoint(point, verticalAngleOffset, verticalAngleMultiplier, ref angleLimitFlag);
        }

        if (info.enableWorldSpaceLimit)
        {
            point = GetLimitedVerticalAnglePoint(point, info.maxVerticalAngleWorld, ref angleLimitFlag);
        }

        return point;
    }

    Vector3 GetAdjustedPoint(Vector3 worldPoint, float verticalAngleOffset, float verticalAngleMultiplier, ref bool angleLimitFlag)
    {
        Vector3 point = worldPoint.normalized;
        // Elevation of the direction in degrees, taken from its unit y component; e.g. y 0.5 gives
        // 30°.
        float num = 57.2957764f * Mathf.Asin(point.y);
        if (num > 0f)
        {
            // Only upward aim is scaled: at 30° with multiplier 1.5 and offset 5, the offset
            // becomes 5 + 30 × 0.5 = 20.
            verticalAngleOffset += num * (verticalAngleMultiplier - 1f);
        }

        Vector3 axis = Vector3.Cross(point, Vector3.up);
        float num2 = verticalAngleOffset;
        // The result's elevation is taken as num + num2 and capped at 89°. E.g. 80° with an offset
        // of 45 gives num2 = 9 and sets the flag, keeping the aim short of vertical.
        if (num + num2 > 89f)
        {
            num2 = 89f - num;
            angleLimitFlag = true;
        }

        // Rotation keeps the input's length, so this result is not normalized, unlike the result
        // of GetLimitedVerticalAnglePoint.
        Vector3 point2 = Quaternion.AngleAxis(num2, axis) * worldPoint;
        return point2;
    }

    Vector3 GetLimitedVerticalAnglePoint(Vector3 verticalPoint, float maxVerticalAngleWorld, ref bool angleLimitFlag)
    {
        Vector3 normalized = verticalPoint.normalized;
        float num = 57.2957764f * Mathf.Asin(normalized.y);
        if (num > maxVerticalAngleWorld)
        {
            // Rotates by minus the excess; e.g. max 60 and elevation 75 rotate by -15°. The result
            // is unit length whether or not it was clamped.
            float d = maxVerticalAngleWorld - num;
            Vector3 axis = Vector3.Cross(normalized, Vector3.up);
            normalized = Quaternion.AngleAxis(d, axis) * normalized;
            angleLimitFlag = true;
        }

        return normalized;
    }

    void ApplyAngles(EntityNodeSet turret, Vector3 world_target, bool angleLimitPitchFlag)
    {
        bool angleLimitAzimuthFlag;

        var mountMode = turret.Slot02.GetMountMode();
        MountTransforms turretParts = turret.Slot04;
        TurretLimits limits = turret.Slot03;
        IAimController angleData = turret.Slot06;
        Transform mountTransform = turret.Slot01.Transform;

        // Only the y component, the hull's yaw rate, is used later, to offset the current azimuth.
        var worldAngularVelocity = turret.Slot14.rb.angularVelocity;

        var motorSpeed = turret.Slot05.GetMotorSpeed();

        // Both flags are reset each tick. The Calculate methods OR into AimEnabled, and
        // ApplyAnglesToTurret sets AimLocked when a step is clamped.
        angleData.SetAimEnabled(false);
        angleData.SetAimLocked(false);

        angleLimitAzimuthFlag = false;
        // Both branches overwrite the pitch flag through out, so the flag from
        // GetCrosshairWorldPoint reaches ApplyAnglesToTurret only for other mount modes.
        if (mountMode == MountMode.MountVertical)
        {
            CalculateTurretAngles(world_target, motorSpeed, mountTransform, turretParts, limits, angleData,
                                  out angleLimitAzimuthFlag, out angleLimitPitchFlag);
        }
        else if (mountMode == MountMode.MountHorizontal)
        {
            CalculateStationaryTurretAngles(world_target, motorSpeed, mountTransform, turretParts, limits, angleData,
                                   out angleLimitAzimuthFlag, out angleLimitPitchFlag);
        }

        ApplyAnglesToTurret(motorSpeed, limits, angleData, angleLimitAzimuthFlag, angleLimitPitchFlag, worldAngularVelocity.y);

        updateRotation(turretParts, angleData);
    }

    void CalculateTurretAngles(Vector3 worldPoint, float motorSpeed, Transform mountTransform, MountTransforms parts, TurretLimits angles, IAimController LocalData, out bool angleLimitAzimuthFlag, out bool angleLimitElevationFlag)
    {
        var mountRotation = mountTransform.rotation;
        var mountRotationInv = Quaternion.Inverse(mountRotation);
        // Direction in mount space, so azimuth and elevation are relative to the mount, not the
        // world.
        var localPoint = mountRotationInv * worldPoint;

        // Largest step this frame in radians; e.g. 90°/s at 0.02 s gives 1.8°, about 0.0314 rad.
        var maxMotorAngle = motorSpeed * Time.deltaTime * Mathf.Deg2Rad;

        angleLimitAzimuthFlag = false;
        angleLimitElevationFlag = false;
        
        if (parts.GetMountTransform() != null)
        {
            Vector3 normalized = localPoint;
            normalized.y = 0f;
            normalized.Normalize();
            // Azimuth is the angle from local forward in the horizontal plane, signed by the x
            // side; (1,0,1) gives acos(0.707) = π/4, positive.
            var yMul = Vector3.Dot(normalized, Vector3.right);
            yMul = Math.Sign(yMul);
            var azimuth = Vector3.Dot(normalized, Vector3.forward);
            azimuth = Mathf.Clamp(azimuth, -1, 1);
            var Azimuth = Mathf.Acos(azimuth) * yMul;
            
            var real_mount_min_azimuth = angles.GetMinAzimuth() * Mathf.Deg2Rad;
            var real_mount_max_azimuth = angles.GetMaxAzimuth() * Mathf.Deg2Rad;

            // AimEnabled becomes true if the target is more than one motor step away from the
            // current azimuth.
            bool exceeds_interpolation_speed_f = Mathf.Abs(Azimuth - LocalData.GetAimSpread()) > maxMotorAngle;

            LocalData.SetAimEnabled(LocalData.IsAimEnabled() | exceeds_interpolation_speed_f);

            // The degree limits are converted above. The flag is raised when the raw angle lies
            // outside them, with the max itself counting as outside.
            angleLimitAzimuthFlag |= Azimuth < real_mount_min_azimuth || Azimuth >= real_mount_max_azimuth;
            Azimuth = Mathf.Clamp(Azimuth, real_mount_min_azimuth, real_mount_max_azimuth);
            LocalData.SetAimSmoothing(Azimuth);
        }

        if (parts.GetBarrelTransform() != null)
        {
            Vector3 vectorAnywhereToSameXAsLocalPoint = localPoint;
            Vector3 noHorizontalComponent = vectorAnywhereToSameXAsLocalPoint;
            noHorizontalComponent.y = 0f;

            vectorAnywhereToSameXAsLocalPoint.Normalize();
            noHorizontalComponent.Normalize();

            // Elevation is the angle between the direction and its horizontal projection, signed
            // by y; e.g. (0,1,1) gives 45°.
            var yMul = Vector3.Dot(Vector3.up, vectorAnywhereToSameXAsLocalPoint);
            yMul = Mathf.Sign(yMul);

            var elevation = Vector3.Dot(vectorAnywhereToSameXAsLocalPoint, noHorizontalComponent);
            elevation = Mathf.Clamp(elevation, -1, 1);
            var Elevation = Mathf.Acos(elevation) * yMul;
            
            var real_barrel_min_elevation = angles.GetMinElevation() * Mathf.Deg2Rad;
            var real_barrel_max_elevation = angles.GetMaxElevation() * Mathf.Deg2Rad;

            // Elevation is negated for the compare because the stored elevation has inverted sign,
            // as set at the end of this block.
            bool exceeds_interpolation_speed_f = Mathf.Abs(-Elevation - LocalData.GetAimRecoil()) > maxMotorAngle;

            LocalData.SetAimEnabled(LocalData.IsAimEnabled() | exceeds_interpolation_speed_f);

            angleLimitElevationFlag |= Elevation < real_barrel_min_elevation || Elevation >= real_barrel_max_elevation;
            Elevation = Mathf.Clamp(Elevation, real_barrel_min_elevation, real_barrel_max_elevation);
            // Stored negated, so a 45° upward target is stored as -0.785 rad.
            Elevation *= -1;
            LocalData.SetAimRange(Elevation);
        }
    }

    void CalculateStationaryTurretAngles(Vector3 worldPoint, float motorSpeed, Transform mountTransform, MountTransforms parts, TurretLimits angles, IAimController angleData, out bool angleLimitAzimuthFlag, out bool angleLimitElevationFlag)
    {
        var mountRotation = mountTransform.rotation;
        var mountRotationInv = Quaternion.Inverse(mountRotation);
        var localPoint = mountRotationInv * worldPoint;

        angleLimitAzimuthFlag = false;
        angleLimitElevationFlag = false;
        
        var maxMotorAngle = motorSpeed * Time.deltaTime * Mathf.Deg2Rad;

        if (parts.GetMountTransform() != null)
        {
            // Azimuth is measured in the XY plane against local up: it is the angle between the XY
            // projection and its y-only part, signed opposite to x, so (1,1,0) gives -45°.
            var normalized = localPoint;
            normalized.z = 0f;
            normalized.Normalize();
            var normalizedNoVerticals = normalized;
            normalizedNoVerticals.x = 0f;
            normalizedNoVerticals.Normalize();
            float delta = Vector3.Angle(normalized, normalizedNoVerticals);
            var xSign = Vector3.Dot(normalized, Vector3.right);
            xSign = Mathf.Sign(xSign) * -1f;
            var Azimuth = delta * xSign;

            bool exceeds_interpolation_speed_f = Mathf.Abs(Azimuth * Mathf.Deg2Rad - angleData.GetAimSpread()) > maxMotorAngle;

            angleData.SetAimEnabled(angleData.IsAimEnabled() | exceeds_interpolation_speed_f);

            // Here the raw degrees are compared with the degree limits directly, and are converted
            // to radians only after clamping.
            angleLimitAzimuthFlag |= Azimuth < angles.GetMinAzimuth() || Azimuth >= angles.GetMaxAzimuth();
            Azimuth = Mathf.Clamp(Azimuth, angles.GetMinAzimuth(), angles.GetMaxAzimuth());

            Azimuth *= Mathf.Deg2Rad;
            angleData.SetAimSmoothing(Azimuth);
        }

        if (parts.GetBarrelTransform() != null)
        {

            var normalizedNoZ = localPoint;
            normalizedNoZ.Normalize();
            // Elevation is the angle between the direction and the XY plane, signed opposite to z;
            // e.g. (0,1,1) gives -45°.
            var noVerticalNormalized = Vector3.ProjectOnPlane(normalizedNoZ, Vector3.forward);
            noVerticalNormalized.Normalize();
            float delta = Vector3.Angle(normalizedNoZ, noVerticalNormalized);
            var zSign = Vector3.Dot(normalizedNoZ, Vector3.forward);
            zSign = Mathf.Sign(zSign) * -1f;
            var Elevation = delta * zSign;

            bool exceeds_interpolation_speed_f = Mathf.Abs(Elevation * Mathf.Deg2Rad - angleData.GetAimRecoil()) > maxMotorAngle;

            angleData.SetAimEnabled(angleData.IsAimEnabled() | exceeds_interpolation_speed_f);

            angleLimitElevationFlag |= Elevation < angles.GetMinElevation() || Elevation >= angles.GetMaxElevation();
            Elevation = Mathf.Clamp(Elevation, angles.GetMinElevation(), angles.GetMaxElevation());

            Elevation *= Mathf.Deg2Rad;
            angleData.SetAimRange(Elevation);
        }
    }

    void ApplyAnglesToTurret(float motorSpeed, TurretLimits limits, IAimController angles, bool angleLimitAzimuthFlag, bool angleLimitElevationFlag, float worldSpaceTurretAngularVelocity)
    {
        var maxMotorAngle = motorSpeed * Time.deltaTime * Mathf.Deg2Rad;

        // A full turn carrying the target's sign, used for the wrap-around alternative when a
        // range spans more than 359°.
        var fullRevolution = UnityEngine.Mathf.Sign(angles.GetAimSmoothing()) * 2 * Mathf.PI;
        var fullRevolution2 = UnityEngine.Mathf.Sign(angles.GetAimRange()) * 2 * Mathf.PI;

        bool gun360 = limits.GetMaxAzimuth() - limits.GetMinAzimuth() > 359f;
        bool gun360Direction = limits.GetMaxElevation() - limits.GetMinElevation() > 359f;

        // Subtracts the hull's yaw this frame from the current azimuth, so the turret keeps its
        // heading while the body turns.
        angles.SetAimSpread(angles.GetAimSpread() - worldSpaceTurretAngularVelocity * Time.deltaTime);

        float deltaAzimuth = angles.GetAimSmoothing() - angles.GetAimSpread();

        if (gun360)
        {
            // This path goes the other way round. E.g. target 3.0 and current -3.0 give a delta of
            // 6.0, but 3.0 - 2π + 3.0 ≈ -0.28 is shorter, so it is used.
            fullRevolution = angles.GetAimSmoothing() - fullRevolution - angles.GetAimSpread();
            if (UnityEngine.Mathf.Abs(fullRevolution) < UnityEngine.Mathf.Abs(deltaAzimuth))
            {
                deltaAzimuth = fullRevolution;
            }
        }

        // A step larger than one motor step is cut to that size, keeping its sign, and AimLocked
        // is set.
        if (deltaAzimuth < -maxMotorAngle || deltaAzimuth > maxMotorAngle)
        {
            deltaAzimuth = maxMotorAngle * UnityEngine.Mathf.Sign(deltaAzimuth);
            angles.SetAimLocked(true);
        }

        float deltaDirection = angles.GetAimRange() - angles.GetAimRecoil();

        if (gun360Direction)
        {
            fullRevolution2 = angles.GetAimRange() - fullRevolution2 - angles.GetAimRecoil();
            if (UnityEngine.Mathf.Abs(fullRevolution2) < UnityEngine.Mathf.Abs(deltaDirection))
            {
                deltaDirection = fullRevolution2;
            }
        }
        if (deltaDirection < -maxMotorAngle || deltaDirection > maxMotorAngle)
        {
            deltaDirection = maxMotorAngle * UnityEngine.Mathf.Sign(deltaDirection);
            angles.SetAimLocked(true);
        }

        // Squared angular speed in degrees² per second²: the squared step lengths over deltaTime²,
        // converted from radians squared.
        angles.SetAimSpeed((deltaAzimuth * deltaAzimuth + deltaDirection * deltaDirection) / (Time.deltaTime * Time.deltaTime) * 57.29578f * 57.29578f);

        angles.SetAimSpread(angles.GetAimSpread() + deltaAzimuth);
        angles.SetAimRecoil(angles.GetAimRecoil() + deltaDirection);

        // Wraps the current angles back into [-π, π] after the step; e.g. 3.3 becomes 3.3 - 2π ≈
        // -2.98.
        if (UnityEngine.Mathf.Abs(angles.GetAimSpread()) > Mathf.PI)
        {
            angles.SetAimSpread(angles.GetAimSpread() - 2 * Mathf.PI * UnityEngine.Mathf.Sign(angles.GetAimSpread()));
        }
        if (UnityEngine.Mathf.Abs(angles.GetAimRecoil()) > Mathf.PI)
        {
            angles.SetAimRecoil(angles.GetAimRecoil() - 2 * Mathf.PI * UnityEngine.Mathf.Sign(angles.GetAimRecoil()));
        }

        bool flag5 = UnityEngine.Mathf.Abs(deltaAzimuth) > 0.001f;
        bool flag6 = UnityEngine.Mathf.Abs(deltaDirection) > 0.001f;
        // AimVisible is true when an axis barely moved (under 0.001 rad) while its raw target lay
        // outside its limit, i.e. the axis is held at a limit.
        bool turretRotationFlag = (!flag5 && angleLimitAzimuthFlag) || (!flag6 && angleLimitElevationFlag);
        angles.SetAimVisible(turretRotationFlag);
    }

    void updateRotation(MountTransforms partsData, IAimController angleData)
    {
        // Resetting to the base rotations first makes the later Rotate calls apply absolute angles
        // instead of adding to last frame's.
        if (partsData.GetMountTransform() != null)
        {
            partsData.GetMountTransform().localRotation = angleData.GetAimRotation();
        }

        if (partsData.GetBarrelTransform() != null)
        {
            partsData.GetBarrelTransform().localRotation = angleData.GetAimOffsetRotation();
        }

        if (partsData.GetRootTransform() != null)
        {
            // The root takes the same base rotation as the barrel.
            partsData.GetRootTransform().localRotation = angleData.GetAimOffsetRotation();
        }

        if (partsData.GetMountTransform() != null)
        {
            // The azimuth turns the mount about its own up axis, converted to degrees.
            partsData.GetMountTransform().Rotate(partsData.GetMountTransform().up, angleData.GetAimSpread() * 57.2957764f, Space.World);
        }

        if (partsData.GetBarrelTransform() != null)
        {
            var barrelTransform = partsData.GetBarrelTransform();
            var barrelAimTransform = partsData.GetRootTransform();
            var elevationInDegrees = angleData.GetAimRecoil() * 57.2957764f;
            // The barrel's right axis is read after the mount has turned, so the pitch follows the
            // new heading.
            var right = barrelTransform.right;
            if (barrelAimTransform != null)
            {
                float num3 = 0f;
                float num4;
                float num5;
                // With a root transform the pitch is split by sign: negative angles rotate the
                // barrel and positive ones rotate the root, while the other gets 0. E.g. -20° goes
                // to the barrel and +15° to the root.
                if (elevationInDegrees > num3)
                {
                    num4 = num3;
                    num5 = elevationInDegrees;
                }
                else
                {
                    num4 = elevationInDegrees;
                    num5 = num3;
                }

                barrelTransform.Rotate(right, num4, Space.World);
                barrelAimTransform.Rotate(right, num5, Space.World);
            }
            else
            {
                barrelTransform.Rotate(right, elevationInDegrees, Space.World);
            }
        }
    }

    /// <summary>
    /// Database that Tick queries for each machine's StunnableNode; it must be set before the first
    /// tick.
    /// </summary>
    public IEngineNodeDB nodesDB
    {
        set
        {
            this._nodesDB = value;
        }
    }

    public IEngineNodeDB GetNodesDatabase()
    {
        return this._nodesDB;
    }
}
