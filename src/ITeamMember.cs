/// <summary>
/// A unit that belongs to a team.
/// </summary>
internal interface ITeamMember
{
}
