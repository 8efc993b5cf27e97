using Svelto.ECS;

/// <summary>
/// Whether an avatar takes part in the match, with an event when that changes; spotting skips an
/// avatar that does not.
/// </summary>
internal interface LinkData
{
	DispatchOnChange<bool> GetIsActive();
}
