/*
 * Reacts to a team node's radar flag. Add subscribes to isRadarActive and warms the pool with one
 * copy of the activation effect. Each change posts sounds, and on activation it spawns the
 * friendly or enemy effect under the node's vfx anchor and restarts an animator state.
 * defaultActivationVFXPrefab is state shared between the pool requests and AllocateCrack, which
 * builds whatever prefab that field holds.
 */
using System;
using UnityEngine;
using Svelto.ECS;
using Svelto.IoC;

internal sealed class RadarActivationEngine : SingleNodeEngine<TeamNode>, IQueryableNodeEngine, IEngine
{
    private GameObjectPool _pool;
    private IEngineNodeDB _nodesDB;
    private readonly Func<GameObject> _allocateVfx;
    private GameObject defaultActivationVFXPrefab;

    public RadarActivationEngine()
    {
        this._allocateVfx = new Func<GameObject>(this.AllocateCrack);
    }

    [Inject]
    internal GameObjectPool Pool
    {
        get
        {
            return this._pool;
        }
        private set
        {
            this._pool = value;
        }
    }

    public IEngineNodeDB nodesDB
    {
        set
        {
            this._nodesDB = value;
        }
    }

    private IEngineNodeDB GetNodesDB()
    {
        return this._nodesDB;
    }

    protected override void Add(TeamNode teamNode)
    {
        teamNode.Link.isRadarActive.NotifyOnValueSet(new Action<int, bool>(this.ActiveRadarHandle));
        this.InitializeCrack(teamNode);
    }

    protected override void Remove(TeamNode teamNode)
    {
        teamNode.Link.isRadarActive.StopNotify(new Action<int, bool>(this.ActiveRadarHandle));
    }

    private void InitializeCrack(TeamNode teamNode)
    {
        this.defaultActivationVFXPrefab = teamNode.Body.activationVfxPrefab;
        // The pool is keyed by the prefab's name and warmed with a single instance.
        this.Pool.Preallocate(this.defaultActivationVFXPrefab.name, 1, this._allocateVfx);
    }

    private void ActiveRadarHandle(int entityId, bool newValue)
    {
        TeamNode teamNode = this.GetNodesDB().QueryNode<TeamNode>(entityId);
        // The extra sound plays only for the local player and only when the radar turns on.
        if (teamNode.Transform.IsLocalPlayer() && newValue)
        {
            Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458818319), Fabric.EventAction.PlaySound);
        }
        // Every change posts one of two events on the anchor's object, chosen by the new value.
        Fabric.EventManager.Instance.PostEvent((!newValue) ? StringLookup.Lookup(1458818394) : StringLookup.Lookup(1458818408), Fabric.EventAction.PlaySound, null, teamNode.Body.vfxAnchor.gameObject);
        if (newValue)
        {
            this.ResolveActivationVfx(teamNode);
            // Layer -1 with normalized time 0 restarts the named state from its beginning.
            teamNode.Body.animatorComponent.Play(StringLookup.Lookup(1458818378), -1, 0f);
        }
    }

    private void ResolveActivationVfx(TeamNode teamNode)
    {
        GameObject activationEffect = (!teamNode.Transform.IsEnemy()) ? teamNode.Body.activationVfxPrefab : teamNode.Body.enemyActivationVfxPrefab;
        // A missing prefab for the chosen side skips the effect but not the animation.
        if (activationEffect != null)
        {
            GameObject newVfxCustom = this.GetActivationVfx(activationEffect);
            Transform crackVFXTransform = newVfxCustom.transform;
            crackVFXTransform.parent = teamNode.Body.vfxAnchor;
            crackVFXTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            crackVFXTransform.localRotation = Quaternion.identity;
            newVfxCustom.SetActive(true);
        }
    }

    private GameObject GetActivationVfx(GameObject activationEffect)
    {
        // The field is set before Pool.Use so that, if the pool has to create an instance,
        // AllocateCrack builds this prefab rather than the one from the previous call.
        this.defaultActivationVFXPrefab = activationEffect;
        return this.Pool.Use(this.defaultActivationVFXPrefab.name, this._allocateVfx);
    }

    private GameObject AllocateCrack()
    {
        return this.Pool.AddRecycleOnDisableForParticlesGO(this.defaultActivationVFXPrefab, true, true);
    }
}
