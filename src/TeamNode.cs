/*
 * Node linking one entity to its radar state, weapon config and effect source.
 */
using Svelto.ECS;

sealed class TeamNode : NodeWithID
{
    public IRadarState Link;
    public WeaponConfig Transform;
    public IActivationVfxSource Body;
}
