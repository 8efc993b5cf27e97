/// <summary>
/// Where a member of a group is: ready in the lobby, queuing for a battle, or in one.
/// </summary>
internal enum GroupState
{
	Ready,
	Queuing,
	InBattle,
}
