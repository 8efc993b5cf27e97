/*
 * Sends operation 59 with no parameters and turns the reply into a RenderStateKey. ParseResponse
 * reads the hashtable under key 67 and converts seven named entries: four to uint, one to bool and
 * two to double. They are passed to the constructor in that order.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class FetchRankingRequest : ServiceRequestBase9<RenderStateKey>, IStatsRequest3, IServiceRequest, IAnswerOnComplete<RenderStateKey>
{
	public FetchRankingRequest()
		: base(StringLookup.Lookup(1458756945), StringLookup.Lookup(1458810042), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 59;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = GetOperationCode(),
			Parameters = new Dictionary<byte, object>()
		};
	}

	protected override RenderStateKey ParseResponse(OperationResponse response)
	{
		// The as cast gives null for a value that is not a Hashtable, while a missing key 67
		// throws at the lookup itself.
		Hashtable hashtable = ((Dictionary<byte, object>)response.Parameters)[(byte)67] as Hashtable;
		// Convert.ToUInt32 accepts any IConvertible, such as an int or long from Photon. A null
		// entry becomes 0, and a negative value throws OverflowException.
		uint firstValue = Convert.ToUInt32(hashtable[StringLookup.Lookup(1458809993)]);
		uint secondValue = Convert.ToUInt32(hashtable[StringLookup.Lookup(1458810104)]);
		uint thirdValue = Convert.ToUInt32(hashtable[StringLookup.Lookup(1458810088)]);
		uint fourthValue = Convert.ToUInt32(hashtable[StringLookup.Lookup(1458810072)]);
		bool flag = Convert.ToBoolean(hashtable[StringLookup.Lookup(1458810057)]);
		double firstDouble = Convert.ToDouble(hashtable[StringLookup.Lookup(1458809906)]);
		double secondDouble = Convert.ToDouble(hashtable[StringLookup.Lookup(1458809892)]);
		return new RenderStateKey(firstValue, secondValue, thirdValue, fourthValue, flag, firstDouble, secondDouble);
	}
}
