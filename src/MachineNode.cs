/*
 * Svelto ECS node that gathers one machine's weapon config, position, rigidbody, animation, audio,
 * renderer, damage, shield, engine, ammo and controller components under its ID.
 */
using Svelto.ECS;

internal sealed class MachineNode : NodeWithID
{
    public WeaponConfig Move;
    public PositionComponent Turn;
    public RigidbodyComponent steering;
    public IHeightControl Inputs;
    public AnimationComponent input;
    
    public AudioComponent ReplayInputs;
	public RendererComponent land;
    public ILevelTuning audio;
    public DamageComponent particles;
    public IForcePointScale camera;
    public ICeilingSettings systemUI;
    public ShieldComponent TargetingReticle;
    public EngineComponent Looks;
    public AmmoData Health;
    public ControllerComponent Flight;
}
