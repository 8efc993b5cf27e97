/*
 * Svelto ECS node that gathers eighteen component references under one entity ID. Field names
 * differ from the types they hold; for example, Transform holds a PhysicsStateComponent and
 * Physics holds a PositionComponent. Rely on the type, not the name, when wiring or reading these
 * fields.
 */
using Svelto.ECS;

internal sealed class GameNodeComponents : NodeWithID
{
	public WeaponConfig EntityPart;

	public PhysicsStateComponent Transform;

	public PositionComponent Physics;

	public MovementData2 Audio;

	public AnimationComponent Animation;

	public HealthComponent Health;

	public IMaxSpeedSettings Inventory;

	public RecoilComponent Input;

	public IReceiver Camera;

	public AiComponent Ai;

	public AerofoilComponent Network;

	public IRangeSource Spawn;

	public AmmoData Trigger;

	public VisualsComponent Effects;

	public UiComponent Ui;

	public OwnershipComponent Score;

	public TimerComponent Timer;

	public ControllerComponent Control;

	public GameNodeComponents()
	{
	}
}
