/*
 * Answers the weapon engines' queries with this cube's own objects or fixed values. Position and
 * heading come from the transform and the body from the nearest rigidbody up the hierarchy, while
 * limits, zoom and ammo are constants whose setters ignore their input. Only the grid position,
 * item descriptor, muzzle index and target store what is written.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    /// <summary>
    /// Implementor on a weapon cube: holds the cube's place on the machine's grid and its item
    /// descriptor; the cube's own transform is its muzzle, mount and barrel, and the machine's
    /// rigidbody its body; its aiming part holds its raycast; its fire's effect is the muzzle flash
    /// given.
    /// </summary>
    internal class BaseWeaponImplementor : MonoBehaviour, IItemHolder, PositionComponent, MovementData2, MountTransforms, CapsuleInfo, WeaponState, ITurretMountHolder,
        TurretLimits, ITurretMotorSpeed, IWeaponZoom, IWeaponSlot, MotionState, IPositionProvider, AnimatorData, BodyInfo, ScoreInfo, TimerInfo
    {
        public Byte3 gridPos;
        public GameObject muzzleFlash;

        public void SetGridPos(Byte3 position)
        {
            gridPos = position;
        }

        public ItemDescriptor itemDescriptor { get; set; }
        public Transform Transform { get { return transform; } }
        public Rigidbody rb { get { return GetComponentInParent<Rigidbody>(); } }
        public Transform GetRootTransform() { return transform; }
        public Transform GetBarrelTransform() { return transform; }
        public Transform GetMountTransform() { return transform; }
        public GameObject GetHeadObject() { return muzzleFlash; }
        public GameObject GetBodyObject() { return muzzleFlash; }
        /// <summary>
        /// Built once with only this transform; later calls return the same list, so changes a
        /// caller makes to it persist.
        /// </summary>
        public List<Transform> GetTransforms() { return muzzles ?? (muzzles = new List<Transform> { transform }); }
        public int GetIndex() { return muzzle; }
        public void SetIndex(int index) { muzzle = index; }
        public Vector3 GetWorldPosition() { return transform.position; }
        public MountMode GetMountMode() { return default(MountMode); }
        /// <summary>
        /// Turret limits allow a full turn, -180 to 180 of azimuth, and -90 to 90 of elevation, and
        /// world-space limiting is off.
        /// </summary>
        public float GetMinAzimuth() { return -180f; }
        public float GetMaxAzimuth() { return 180f; }
        public float GetMinElevation() { return -90f; }
        public float GetMaxElevation() { return 90f; }
        public float verticalAngleOffset { get { return 0f; } }
        public float verticalAngleMultiplier { get { return 1f; } }
        public bool enableWorldSpaceLimit { get { return false; } }
        public float maxVerticalAngleWorld { get { return 90f; } }
        /// <summary>
        /// Motor speed is 0 and zoom is unavailable; SetZoomed has no effect.
        /// </summary>
        public float GetMotorSpeed() { return 0f; }
        public bool CanZoom() { return false; }
        public float GetZoomFieldOfView() { return 0f; }
        public void SetZoomed(bool zoomed) { }
        public GameObject GetWeaponObject() { return gameObject; }
        public void SetWeaponObject(GameObject weaponObject) { }
        /// <summary>
        /// Ammo always reads 0, and both setters discard their value.
        /// </summary>
        public int GetAmmoCount() { return 0; }
        public void SetAmmoCount(int ammoCount) { }
        public int GetMaxAmmo() { return 0; }
        public void SetMaxAmmo(int maxAmmo) { }
        /// <summary>
        /// Both read through a WeaponAimingMonoBehaviour on this same object and throw if it is
        /// missing.
        /// </summary>
        public WeaponRaycast GetRaycast() { return GetComponent<WeaponAimingMonoBehaviour>().weaponRaycast; }
        public void SetRaycast(WeaponRaycast raycast) { GetComponent<WeaponAimingMonoBehaviour>().SetWeaponRaycast(raycast); }
        public Vector3 GetPosition() { return transform.position; }
        /// <summary>
        /// SetPosition, SetVelocity and SetHeading discard their input, so reads always reflect the
        /// transform or zero velocity.
        /// </summary>
        public void SetPosition(Vector3 position) { }
        public Vector3 GetVelocity() { return Vector3.zero; }
        public void SetVelocity(Vector3 velocity) { }
        public Vector3 GetTarget() { return target; }
        public void SetTarget(Vector3 value) { target = value; }
        public Vector3 GetHeading() { return transform.forward; }
        public void SetHeading(Vector3 heading) { }

        List<Transform> muzzles;
        int muzzle;
        Vector3 target;
    }
}
