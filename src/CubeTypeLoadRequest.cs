/*
 * Fetches the cube type definitions over Photon as a cached operation. It builds a request with
 * operation code 2 and one boolean parameter, and parses the reply into a read-only dictionary
 * keyed by cube type. isDone turns true after the first parse.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class CubeTypeLoadRequest : CachedOperation<ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>, CubeTypesRequest, IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>, ITask, IAbstractTask
{
	public CubeTypeLoadRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458806852), 3)
	{
	}

	public bool isDone
	{
		get
		{
			return this.done;
		}
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest request = new OperationRequest();
		request.OperationCode = this.GetOperationCode();
		request.Parameters = new Dictionary<byte, object>
		{
			{ 191, true }
		};
		return request;
	}

	protected override byte GetOperationCode()
	{
		return 2;
	}

	protected override ReadOnlyDictionary<CubeTypeID, ItemDefinition2> ParseResponse(OperationResponse response)
	{
		ReadOnlyDictionary<CubeTypeID, ItemDefinition2> cubeTypes = PhotonRequestUtility.ParseCubeTypes(response, 1);
		this.SetDone(true);
		return cubeTypes;
	}

	private void SetDone(bool value)
	{
		this.done = value;
	}

	/// <summary>
	/// Clears only the base class's cached response; the done flag keeps its value.
	/// </summary>
	void CubeTypesRequest.ResetCache()
	{
		this.ClearCachedResponse();
	}

	private bool done;
}
