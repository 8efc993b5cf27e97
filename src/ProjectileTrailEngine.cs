/*
 * Fades out projectile trails after a projectile is switched off. Add and Remove attach and detach
 * OnProjectileDestroyed on each node's state-changed dispatcher. When that fires, the node's
 * countdown is set to its trail time and its disableOnHit object is hidden. Tick counts down every
 * node; when a countdown reaches zero, ResetProjectile clears the trail, deactivates the
 * projectile object and reactivates the trail renderer and the hit object.
 */
using System;
using Svelto.ECS;
using Svelto.Ticker.Legacy;

internal sealed class ProjectileTrailEngine : SingleNodeEngine<WeaponNode3>, ITickable, IQueryableNodeEngine
{
    IEngineNodeDB engineNodesDb;

    Action<ActivationStateComponent, int> onDestroyed;

    public ProjectileTrailEngine()
    {
        // One delegate instance is stored and used for both subscribing in Add and unsubscribing
        // in Remove.
        this.onDestroyed = this.OnProjectileDestroyed;
    }

    public IEngineNodeDB nodesDB
    {
        set { this.engineNodesDb = value; }
    }

    IEngineNodeDB GetNodesDb()
    {
        return this.engineNodesDb;
    }

    #region ITickableComponent

    public void Tick(float seconds)
    {
        var targetNodes = this.GetNodesDb().QueryNodes<WeaponNode3>();

        for (var i = 0; i < targetNodes.Count; i++)
            this.UpdateCountdown(targetNodes[i], seconds);
    }

    #endregion

    protected override void Add(WeaponNode3 weaponNode)
    {
        var projectileView = weaponNode.weaponBody;
        projectileView.GetStateChanged().subscribers += onDestroyed;
    }

    protected override void Remove(WeaponNode3 weaponNode)
    {
        var projectileView = weaponNode.weaponBody;
        projectileView.GetStateChanged().subscribers -= onDestroyed;
    }

    void OnProjectileDestroyed(ActivationStateComponent state, int nodeId)
    {
        // The node is looked up by the ID carried in the dispatch; the state component argument is
        // not used.
        var target = this.GetNodesDb().QueryNode<WeaponNode3>(nodeId);
        this.StartTrailFade(target);
    }

    void StartTrailFade(WeaponNode3 weaponNode)
    {
        var projectileMesh = weaponNode.weaponState;
        var disableCountdown = projectileMesh.projectileTrail.time;

        projectileMesh.disableCountdown = disableCountdown;

        SetHitObjectActive(weaponNode, false);
    }

    void ResetProjectile(WeaponNode3 weaponNode)
    {
        var projectileTransform = weaponNode.weaponData.Transform;

        weaponNode.weaponState.projectileTrail.Clear();
        projectileTransform.gameObject.SetActive(false);

        weaponNode.weaponState.trailRendererObject.SetActive(true);
        SetHitObjectActive(weaponNode, true);
    }

    static void SetHitObjectActive(WeaponNode3 weaponNode, bool active)
    {
        // The hit object is optional, and nodes without one are left unchanged.
        if (weaponNode.weaponState.disableOnHit != null)
        {
            weaponNode.weaponState.disableOnHit.SetActive(active);
        }
    }

    void UpdateCountdown(WeaponNode3 weaponNode, float seconds)
    {
        var projectileMesh = weaponNode.weaponState;
        // A countdown of zero or less means idle. Example: a trail time of 0.5 with ticks of 0.2
        // goes 0.3, 0.1, then -0.1, so the reset runs on the third tick.
        if (projectileMesh.disableCountdown > 0)
        {
            projectileMesh.disableCountdown -= seconds;
            if (projectileMesh.disableCountdown <= 0)
            {
                this.ResetProjectile(weaponNode);
            }
        }
    }
}
