/*
 * Immutable bundle of what is needed to spawn one shot: pose, velocity, firing rigidbody, team,
 * item descriptor, ids and behaviour flags. Each constructor first resets the whole struct to
 * defaults, so any field it does not set reads as zero, false or null.
 */
using Simulation.Hardware.Weapons;
using UnityEngine;

internal struct SpawnDescriptor 
{
    public readonly Vector3 Position;
    public readonly Quaternion Rotation;
    public readonly Vector3 Velocity;
    public readonly bool SelfCollision;
    public readonly bool IsHomingMissile;
    public readonly Rigidbody firingRigidbody;
    public readonly TargetType TeamType;
    public readonly ItemDescriptor descriptor;
    public readonly bool IsLocal;
    public readonly bool IsMelee;
    public readonly bool IsBlank;
    public readonly bool IsLaser;
    public readonly int BulletId;
    public readonly bool FindTarget;
    public readonly bool UseHipfire;
    public readonly int TargetId;

    /// <summary>
    /// Form without a bullet id: BulletId stays 0, while TargetId, FindTarget (true unless passed
    /// otherwise) and UseHipfire are set.
    /// </summary>
    public SpawnDescriptor(TargetType teamType, ItemDescriptor descriptor, bool isLocal, bool isBlank, bool isMelee, Vector3 position, Quaternion rotation, 
        Vector3 velocity, bool selfCollision = false, bool isHomingMissile = false, bool isLaser = false, Rigidbody firingRigidbody = null, int targetId = 0, bool findTarget = true, bool useHipfire = false)
    {
        // Zeroing first gives every field a value, as a struct constructor must, before the chosen
        // ones are overwritten.
        this = new SpawnDescriptor();

        this.Position = position;
        this.Rotation = rotation;
        this.Velocity = velocity;
        this.descriptor = descriptor;
        this.IsLocal = isLocal;
        this.IsBlank = isBlank;
        this.IsMelee = isMelee;
        this.SelfCollision = selfCollision;
        this.IsHomingMissile = isHomingMissile;
        this.IsLaser = isLaser;
        this.firingRigidbody = firingRigidbody;
        this.TeamType = teamType;
        this.FindTarget = findTarget;
        this.UseHipfire = useHipfire;
        this.TargetId = targetId;
    }
    
    /// <summary>
    /// Form with a bullet id: TargetId stays 0 and, unlike the first constructor, FindTarget stays
    /// false.
    /// </summary>
    public SpawnDescriptor(int bulletId, TargetType team, ItemDescriptor descriptor, bool isLocal, bool isBlank, bool isMelee, 
        Vector3 position, Quaternion rotation, Vector3 velocity, bool selfCollision = false, bool isHomingMissile = false, bool isLaser = false, Rigidbody firingRigidbody = null, bool hipfire = false )
    {
        this = new SpawnDescriptor();

        this.BulletId = bulletId;
        this.Position = position;
        this.Rotation = rotation;
        this.Velocity = velocity;
        this.descriptor = descriptor;
        this.IsLocal = isLocal;
        this.IsMelee = isMelee;
        this.IsBlank = isBlank;
        this.SelfCollision = selfCollision;
        this.IsHomingMissile = isHomingMissile;
        this.IsLaser = isLaser;
        this.firingRigidbody = firingRigidbody;
        this.TeamType = team;
        this.UseHipfire = hipfire;
    }

    /// <summary>
    /// Minimal form with only id, pose and velocity: all flags are false, descriptor and rigidbody
    /// are null, and TeamType has its default value.
    /// </summary>
    public SpawnDescriptor(int ID, Vector3 position, Quaternion rotation, Vector3 velocity)
    {
        this = new SpawnDescriptor();

        this.Position = position;
        this.Rotation = rotation;
        this.Velocity = velocity;
        this.BulletId = ID;
    }
}
