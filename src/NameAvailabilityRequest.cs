/*
 * Asks the server whether a name is available. Inject stores the name, CreateOperationRequest
 * sends it as parameter 1 of operation 55, and ParseResponse returns the bool under key 60.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class NameAvailabilityRequest : RequestBase2<bool>, IRequestTag, IServiceRequest<string>, IAnswerOnComplete<bool>, IServiceRequest
{
	private string name;

	public NameAvailabilityRequest()
		: base(StringLookup.Lookup(1458767165), StringLookup.Lookup(1458767105), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 55;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		Dictionary<byte, object> parameters;
		Dictionary<byte, object> values = new Dictionary<byte, object>();
		values.Add(1, name);
		parameters = values;
		return new OperationRequest
		{
			OperationCode = GetOperationCode(),
			Parameters = parameters
		};
	}

	/// <summary>
	/// Must be called before the request is built, otherwise parameter 1 is sent as null.
	/// </summary>
	public void Inject(string value)
	{
		name = value;
	}

	protected override bool ParseResponse(OperationResponse response)
	{
		// A missing key throws KeyNotFoundException, and a value that is not a bool throws
		// InvalidCastException.
		bool available = (bool)((Dictionary<byte, object>)response.Parameters)[(byte)60];
		return available;
	}
}
