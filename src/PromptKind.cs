/// <summary>
/// Which confirmation a clan member's action on another member asks for: the rank of the one who
/// acts on the rank of the one acted on.
/// </summary>
public enum PromptKind
{
	None,
	LeaderOnLeader,
	LeaderOnOfficer,
	LeaderOnMember,
	LeaderOnFleet,
	OfficerOnLeader,
	OfficerOnOfficer,
	OfficerOnMember,
	OfficerOnFleet
}
