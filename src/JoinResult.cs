/// <summary>
/// The server's answer to a request to join a battle.
/// </summary>
public enum JoinResult
{
	Success,
	undefinedError,
	ServerError,
	EmpityReferee,
	WhileMatch,
	SumitedInvalidTeam
}
