/*
 * Builds and spawns pooled EMP locator objects. Preallocate and Spawn both store the pool name in
 * _poolName, which Construct reads whenever the pool needs a new instance. Construct builds the
 * object, registers it as an entity and returns it inactive. Spawn then activates a pooled
 * locator, sets its owner, timing and range, and resizes it to the warning radius.
 */
using System;
using Simulation;
using Svelto.ECS;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal sealed class EmpTargetingLocatorFactory
{
    [Inject]
    public IGameObjectFactory GameObjectFactory { get; set; }

    [Inject]
    public EmpLocatorPool LocatorPool { get; set; }

    [Inject]
    public IEntityFactory EntityFactory { get; set; }

    Func<EmpTargetingLocatorMonoBehaviour> constructFunction;

    string _poolName;

    public EmpTargetingLocatorFactory()
    {
        this.constructFunction = new Func<EmpTargetingLocatorMonoBehaviour>(this.Construct);
    }

    //Initialization methods
    public void Preallocate(string poolName, int count)
    {
        this._poolName = poolName; 
        this.LocatorPool.Preallocate(this._poolName, count, this.constructFunction);
    }

    EmpTargetingLocatorMonoBehaviour Construct()
    {
        GameObject gameObject = this.GameObjectFactory.Build(this._poolName);
        gameObject.name = this._poolName;

        // The entity ID is the object's instance ID, and every MonoBehaviour on the object serves
        // as an implementor.
        this.EntityFactory.BuildEntity(gameObject.GetInstanceID(), new PlayerEntityDescriptor3(gameObject.GetComponents<MonoBehaviour>()));
        
        gameObject.SetActive(false);
        return gameObject.GetComponent<EmpTargetingLocatorMonoBehaviour>();
    }

    //Action methods
    public EmpTargetingLocatorMonoBehaviour Spawn(string poolName, Vector3 position, VehicleNode turret, bool disruptTeamVisibility)
    {
        // Set before Use so that, if the pool has to construct, Construct builds from this pool
        // name.
        this._poolName = poolName;

        EmpTargetingLocatorMonoBehaviour empWarning = this.LocatorPool.Use(poolName, this.constructFunction);
        empWarning.transform.position = position;
        empWarning.gameObject.SetActive(true);
        empWarning.SetOwner(turret.Health.GetOwnerId(), turret.Health.GetMachineId(), disruptTeamVisibility);

        empWarning.SetTimeVariables(turret.Power.GetParam(), turret.Sensors.GetPlayerHitTime());

        float radius = turret.Weapons.GetWarningRadius();
        empWarning.SetRange(radius);
        // The marker mesh is assumed to have a radius of 17 at scale 1. If the current size
        // differs from the requested radius by more than 0.5, X and Z are scaled by radius over
        // current size, while Y is kept.
        var originalRadius = WARNING_SPHERE_RADIUS * empWarning.transform.localScale.x;
        // Scale persists on reused objects, so a locator already within 0.5 of the radius is left
        // alone. E.g. scale x 1 and radius 34 give 17 against 34, so the ratio is 2 and X and Z
        // double.
        if (Math.Abs(radius - originalRadius) > 0.5f)
        {
            var ratio = radius / originalRadius;
            Vector3 localScale = empWarning.transform.localScale;
            empWarning.transform.localScale = Vector3.right * localScale.x * ratio + Vector3.up * localScale.y + Vector3.forward * localScale.z * ratio;
        }
        
        return empWarning;
    }

    const int WARNING_SPHERE_RADIUS = 17;
}
