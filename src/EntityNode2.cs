/*
 * An entity node that groups five component references under an ID.
 */
using Svelto.ECS;

internal sealed class EntityNode2 : NodeWithID
{
    public WeaponConfig Body;

    public PositionComponent Weapon;

    public AmmoData Health;

    public IComponentTimer Targeting;

    public IComponentLink Audio;
}
