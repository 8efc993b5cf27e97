/*
 * Bundles the weapon configuration, equip event, audio, movement, weapon state, arena settings and
 * activation references that one entity-system node carries.
 */
using Svelto.ECS;

class CubeNode : NodeWithID
{
    public WeaponConfig weaponConfig;
    public ModuleEquipEvent moduleEquipEvent;
    public PlayerAudioData audioData;
    public MovementData2 movementData;
    public WeaponStateData stateData;
    public ArenaSettings arenaSettings;
    public IActivatable activatable;
}
