/*
 * Asks the server for per-cube-type counts with operation 126, which carries no parameters. The
 * reply becomes a map from cube type to owned minus reserved count. The map is stored in
 * GlobalState.PendingCubeCounts, and later Execute calls answer from it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal sealed class CubeTypeCountRequest : ServiceRequestBase9<ReadOnlyDictionary<CubeTypeID, uint>>, ICubeCountRequest, IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<CubeTypeID, uint>>
{
	public CubeTypeCountRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458810331), 3)
	{
	}

	protected override byte GetOperationCode()
	{
		return 126;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode()
		};
	}

	/// <summary>
	/// Served from GlobalState.PendingCubeCounts once it has been filled. Requests go to the server only while
	/// that is null.
	/// </summary>
	public override void Execute()
	{
		if (GlobalState.PendingCubeCounts == null)
		{
			base.Execute();
		}
		else if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
		{
			this.GetAnswer().succeed(new ReadOnlyDictionary<CubeTypeID, uint>(GlobalState.PendingCubeCounts));
		}
	}

	protected override ReadOnlyDictionary<CubeTypeID, uint> ParseResponse(OperationResponse response)
	{
		Dictionary<CubeTypeID, uint> counts = new Dictionary<CubeTypeID, uint>();
		foreach (KeyValuePair<string, Hashtable> keyValuePair in (Dictionary<string, Hashtable>)response.Parameters[1])
		{
			uint cubeId;
			// Keys are hexadecimal ids, e.g. "1A" gives 26. A key that fails to parse throws,
			// which abandons the whole reply and leaves PendingCubeCounts unchanged.
			if (!uint.TryParse(keyValuePair.Key, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out cubeId))
			{
				throw new Exception(StringLookup.Lookup(1458810225));
			}
			Hashtable hashtable = keyValuePair.Value;
			uint owned = Convert.ToUInt32(hashtable[StringLookup.Lookup(1458759676)]);
			uint reserved;
			// A missing reserved entry counts as zero.
			if (hashtable.ContainsKey(StringLookup.Lookup(1458810117)))
			{
				reserved = Convert.ToUInt32(hashtable[StringLookup.Lookup(1458810117)]);
			}
			else
			{
				reserved = 0U;
			}
			uint reservedCount = reserved;
			// Keys that differ only in letter case, such as "1a" and "1A", parse to the same id,
			// and the second Add throws. In the default unchecked context, reserved above owned
			// wraps around, e.g. 2 - 3 gives 4294967295.
			counts.Add((CubeTypeID)cubeId, owned - reservedCount);
		}
		GlobalState.PendingCubeCounts = counts;
		return new ReadOnlyDictionary<CubeTypeID, uint>(GlobalState.PendingCubeCounts);
	}
}
