using Svelto.ECS.Legacy;

/// <summary>
/// The component of a module that tells when it is activated, with the id of the entity that
/// activated it.
/// </summary>
internal interface ModuleEquipEvent
{
	Dispatcher<ModuleEquipEvent, int> GetActivationEvent();
}
