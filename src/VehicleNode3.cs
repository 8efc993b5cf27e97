/*
 * Entity node that carries 21 component references beside the ID from NodeWithID. Field names do
 * not follow their types (Wheels, for example, holds a PositionComponent), so go by the declared
 * type.
 */
using Svelto.ECS;

internal class VehicleNode3 : NodeWithID
{
    public BodyInfo Body; 

    public MovementData2 Engine; 

    public PositionComponent Wheels; 

    public Emitter Audio; 

    public CapsuleInfo Lights; 

    public MountTransforms Camera; 

    public IAimController Damage; 

    public ModelFactory Fuel; 

    public HealthComponent Input; 

    public WeaponConfig AiControl;

    public ShotStats Skin;	
	
	public ProjectileSpeedComponent Health;
	
	public IRangeSetting Armor;
	
	public CrosshairState Trail;

	public HitEvents Effects;

	public HealthData2 Hud;

	public ScoreInfo Score;
    
    public TimerInfo Timer;

    public IIntEvents Owner;

    public FireSource Spawn;

    public IItemHolder Physics;
};
