/*
 * Spawns pooled projectiles for vehicles and warms the pool for each weapon category. Pools are
 * keyed by prefab name. The cached factory delegate builds new instances from the prefab field, so
 * every pool call sets that field first. Each new instance gets an auto-recycle component and an
 * ECS entity keyed by its game object's instance id.
 */
using Simulation.Hardware.Weapons;
using Svelto.ECS;
using Svelto.IoC;
using System;
using UnityEngine;

internal sealed class ProjectileSpawner2
{
    private readonly Func<MonoBehaviour> createProjectile;
    private GameObject prefab;

    public ProjectileSpawner2()
    {
        // The delegate is created once, so the pool calls reuse it instead of converting the
        // method group each time.
        this.createProjectile = new Func<MonoBehaviour>(this.CreateProjectile);
    }

    [Inject(name = "ProjectileFactory")]
    public MonoBehaviourPool ProjectilePool
    { get; set; }

    [Inject]
    public IEntityFactory EntityFactory
    { get; set; }

    [Inject]
    internal RigidbodyRegistry TargetLocator
    {
        get;
        private set;
    }

    public BaseProjectileMonoBehaviour SpawnProjectile(VehicleNode3 node, ref Vector3 origin, ref Vector3 direction)
    {
        GameObject projectilePrefab;
        // Enemy and friendly vehicles fire different prefabs, each drawn from the pool keyed by
        // its own prefab name.
        if (node.AiControl.IsEnemy())
        {
            projectilePrefab = node.Fuel.GetEnemyProjectilePrefab();
        }
        else
        {
            projectilePrefab = node.Fuel.GetFriendlyProjectilePrefab();
        }

        this.prefab = projectilePrefab;
        BaseProjectileMonoBehaviour baseProjectileMonoBehaviour = this.ProjectilePool.Use<BaseProjectileMonoBehaviour>(this.prefab.name, this.createProjectile);
        baseProjectileMonoBehaviour.gameObject.SetActive(true);
        // The projectile is given the position of the player rigidbody registered under this
        // vehicle's machine id.
        Rigidbody rigidbody = this.TargetLocator.Get(TargetType.Player, node.AiControl.GetMachineId());
        baseProjectileMonoBehaviour.SetGenericProjectileParamaters(node, origin, direction, rigidbody.position);
        return baseProjectileMonoBehaviour;
    }

    public void PreallocateProjectiles(GameObject projectilePrefab, ItemCategory category)
    {
        this.prefab = projectilePrefab;
        // Most listed weapons get 2 instances, rocket launchers and seekers get 10, and TeslaRam
        // gets none. Any unlisted category throws.
        switch (category)
        {
            case ItemCategory.LaserCannon:
            case ItemCategory.PlasmaCannon:
            case ItemCategory.Mortar:
            case ItemCategory.RailGun:
            case ItemCategory.NanoBeam:
            case ItemCategory.Aeroflak:
            case ItemCategory.Ion:
            case ItemCategory.Chaingun:
                this.ProjectilePool.Preallocate(this.prefab.name, 2, this.createProjectile);
                return;
            case ItemCategory.RocketLauncher:
            case ItemCategory.Seeker:
                this.ProjectilePool.Preallocate(this.prefab.name, 10, this.createProjectile);
                return;
            case ItemCategory.TeslaRam:
                return;

            default:
                throw new ArgumentOutOfRangeException(StringLookup.Lookup(1458819882), category, null);
        }
    }

    private MonoBehaviour CreateProjectile()
    {
        // Reads the prefab field that the caller set just before the pool invoked this factory.
        MonoBehaviour monoBehaviour = this.ProjectilePool.AddRecycleOnDisableForComponent<MonoBehaviour, ProjectileAutoRecycleBehaviour>(this.prefab, true, true);
        GameObject gameObject = monoBehaviour.gameObject;
        // The descriptor holder on the new instance decides which entity is built.
        this.EntityFactory.BuildEntity(gameObject.GetInstanceID(), gameObject.GetComponent<IEntityDescriptorHolder>().BuildDescriptorType(null));
        return monoBehaviour;
    }
}
