/*
 * Groups the body, motor, control, weapon and sound components of one entity, so engines can fetch
 * them together.
 */
using Svelto.ECS;

internal sealed class ComponentNode4 : NodeWithID
{
    public BodyComponent Body;
    public MotorComponent Motor;
    public IParticleHolder Controls;
    public WeaponComponent2 Weapon;
    public SoundComponent Sound;
}
