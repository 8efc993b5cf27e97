/*
 * Holds fifteen component references of one entity in a Svelto.ECS node keyed by the entity's id,
 * so engines can read all of them through one object.
 */
using Svelto.ECS;

/// <summary>
/// Groups the listed components of one entity, reached by the entity's id.
/// </summary>
internal sealed class CharacterNode : NodeWithID
{
	/// <summary>
	/// Each field's declared type, not its name, says what it holds: HealthComponent is a
	/// WeaponConfig, and PhysicsComponent is an AudioComponent3.
	/// </summary>
	public WeaponConfig HealthComponent;

	public PositionComponent PositionComponent;

	public MovementData2 MovementComponent;

	public ISideProvider WeaponComponent;

	public AmmoData AmmoComponent;

	public AerofoilComponent AimComponent;

	public EffectsComponent TeamComponent;

	public ComponentData09 ShieldComponent;

	public EffectData EffectComponent;

	public InventoryData2 InventoryComponent;

	public StateData StateComponent;

	public TargetData TargetComponent;

	public AnimationData AnimationComponent;

	public RecoilComponent VisualComponent;

	public AudioComponent3 PhysicsComponent;
}
