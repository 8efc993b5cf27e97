/*
 * Photon request with operation code 97. It sends the stats from the snapshot given to Inject: the
 * session id cast to int under key 45, and kills, deaths, assists, score and streak under keys 104
 * to 108.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class PlayerDataRequest2 : QuitOnErrorCommand, IJoinRequestPayload, IServiceRequest<PlayerStatsSnapshot>, IAnswerOnComplete, IServiceRequest
{
	public PlayerDataRequest2() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458814463), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 97;
	}

	/// <summary>
	/// Must run before CreateOperationRequest, which dereferences snapshot without a check.
	/// </summary>
	public void Inject(PlayerStatsSnapshot value)
	{
		this.snapshot = new PlayerStatsSnapshot(value);
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>
			{
				{
					45,
					(int)this.snapshot.GetSessionId()
				},
				{
					104,
					this.snapshot.kills
				},
				{
					105,
					this.snapshot.deaths
				},
				{
					106,
					this.snapshot.assists
				},
				{
					107,
					this.snapshot.score
				},
				{
					108,
					this.snapshot.streak
				}
			},
			OperationCode = this.GetOperationCode()
		};
	}

	private PlayerStatsSnapshot snapshot;
}
