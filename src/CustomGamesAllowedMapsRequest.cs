/*
 * Photon request with operation code 146 and no parameters, built on CachedOperation.
 * ParseResponse turns parameter 170, a map of mode name to map array, into a list of map names for
 * every GameModeType. Modes missing from the response get an empty list, so lookups by any enum
 * value never miss. Unknown mode names are logged and skipped. Parameter 178 is passed through as
 * the disabled-map dictionary. Either cast throws if its parameter is missing or has another type.
 * Example: {"Pit": [a, b]} yields Pit → [a, b] and empty lists for every other mode.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web;
using Svelto.ServiceLayer;

internal sealed class CustomGamesAllowedMapsRequest : CachedOperation<CustomGamesAllowedMapsData>, AllowedMapsRequest, IServiceRequest, IAnswerOnComplete<CustomGamesAllowedMapsData>
{
	public CustomGamesAllowedMapsRequest() : base("GetAllowedMaps", StringLookup.Lookup(1458809674), 3)
	{
	}

	protected override byte GetOperationCode()
	{
		return 146;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new Dictionary<byte, object>()
		};
	}

	protected override CustomGamesAllowedMapsData ParseResponse(OperationResponse response)
	{
		Dictionary<string, object[]> dictionary = (Dictionary<string, object[]>)response.Parameters[170];
		Dictionary<string, string> disabledMapList = (Dictionary<string, string>)response.Parameters[178];
		Dictionary<GameModeType, List<string>> dictionary2 = new Dictionary<GameModeType, List<string>>();
		foreach (GameModeType key in (GameModeType[])Enum.GetValues(typeof(GameModeType)))
		{
			dictionary2[key] = new List<string>();
		}
		foreach (KeyValuePair<string, object[]> keyValuePair in dictionary)
		{
			object obj = null;
			try
			{
				obj = Enum.Parse(typeof(GameModeType), keyValuePair.Key);
			}
			catch
			{
				Utility.Console.LogError("Game mode does not exist for key: ");
			}
			if (obj != null)
			{
				List<string> list = new List<string>(keyValuePair.Value.Length);
				foreach (object obj2 in keyValuePair.Value)
				{
					list.Add(obj2.ToString());
				}
				dictionary2[(GameModeType)obj] = list;
			}
		}
		return new CustomGamesAllowedMapsData(dictionary2, disabledMapList);
	}
}
