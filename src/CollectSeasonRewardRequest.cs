using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Collects the injected player's clan season reward with operation code 51. The answer holds the
/// reward under Id, the season month under Slot and the player's new currency total under
/// Timestamp.
/// </summary>
internal sealed class CollectSeasonRewardRequest : RequestBase2<TimestampedEntry>, ICollectSeasonRewardRequest, IServiceRequest<string>, IAnswerOnComplete<TimestampedEntry>, IServiceRequest
{
	private string userName;

	public CollectSeasonRewardRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458766780), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 51;
	}

	public void Inject(string name)
	{
		userName = name;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = GetOperationCode(),
			Parameters = new Dictionary<byte, object> { { (byte)SocialParameterCode.UserName, userName } }
		};
	}

	protected override TimestampedEntry ParseResponse(OperationResponse response)
	{
		Dictionary<byte, object> parameters = response.Parameters;
		return new TimestampedEntry(Convert.ToInt64(parameters[(byte)SocialParameterCode.NewRobitsTotal]), (int)parameters[(byte)SocialParameterCode.SeasonRobitsReward], (int)parameters[(byte)SocialParameterCode.SeasonMonth]);
	}
}
