/*
 * Groups a weapon config, animator data, an item holder and a weapon zoom reference into one
 * Svelto ECS node with an id.
 */
using Svelto.ECS;

internal sealed class EntityNode7 : NodeWithID
{
    public WeaponConfig Identity;

    public AnimatorData Attributes;

    public IItemHolder Position;

    public IWeaponZoom Link;

    public EntityNode7()
    {
    }
}
