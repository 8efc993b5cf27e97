using Svelto.ECS;

/// <summary>
/// A flag that tells its listeners when it changes.
/// </summary>
internal interface IFlagNotifier
{
	DispatchOnChange<bool> GetFlagDispatcher();
}
