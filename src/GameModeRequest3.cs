/*
 * Sends an operation with an empty parameter set and parses the reply into an int for the game
 * mode given to Inject, which must be set before the response is parsed.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class GameModeRequest3 : CachedOperation<int>, MaxPlayerCountRequest, IServiceRequest<GameModeType>, IAnswerOnComplete<int>, IServiceRequest
{
	private GameModeType gameMode;

	public GameModeRequest3()
		: base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458806631), 3)
	{
	}

	protected override byte GetOperationCode()
	{
		return 162;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = GetOperationCode(),
			Parameters = new Dictionary<byte, object>()
		};
	}

	/// <summary>
	/// Reads a string-to-int dictionary from parameter 168 and looks up the mode's name. A missing
	/// parameter, a wrong type or an absent key logs an error and returns 5.
	/// </summary>
	protected override int ParseResponse(OperationResponse response)
	{
		int result = 5;
		try
		{
			Dictionary<string, int> obj = (Dictionary<string, int>)response.Parameters[168];
			result = obj[gameMode.ToString()];
		}
		catch (Exception)
		{
			Utility.Console.LogError(StringLookup.Lookup(1458806458));
		}
		return result;
	}

	public void Inject(GameModeType enm)
	{
		gameMode = enm;
	}
}
