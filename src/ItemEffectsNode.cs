/*
 * ECS node with an id that bundles one weapon's configuration and its shot statistics.
 */
using Svelto.ECS;

sealed class ItemEffectsNode : NodeWithID
{
    public WeaponConfig weaponConfig;
    public ShotStats    shotStats;
}
