/*
 * Keeps a room's info and a custom game session retrieve response together in one readonly object.
 */
using Services.Web.Photon;

internal sealed class GameSessionSnapshot
{
	public GameSessionSnapshot(RoomInfo session, CustomGameSessionRetrieveResponse sessionResponse)
	{
		this.session = session;
		this.sessionResponse = sessionResponse;
	}

	public readonly RoomInfo session;
	public readonly CustomGameSessionRetrieveResponse sessionResponse;
}
