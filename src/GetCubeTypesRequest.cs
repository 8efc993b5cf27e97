/*
 * Fetches the cube type definitions as a cached Photon operation. CreateOperationRequest builds a
 * parameterless request with operation code 136. ParseResponse turns the reply into a read-only
 * dictionary keyed by CubeTypeID and marks the request done. ResetCache clears the base's cached
 * response.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class GetCubeTypesRequest : CachedOperation<ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>, CubeTypesRequest, IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>, ITask, IAbstractTask
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool done;

	public bool isDone
	{
		get
		{
			return done;
		}
	}

	public GetCubeTypesRequest()
		: base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458806931), 3)
	{
		ServiceBehaviour serviceBehaviour = this.serviceBehaviour;
		// Registers the empty NoOp as the alternative behaviour, so choosing that option does
		// nothing.
		serviceBehaviour.SetAlternativeBehaviour(NoOp, StringLookup.Lookup(1458747609));
	}

	[SpecialName]
	protected override byte GetOperationCode()
	{
		return 136;
	}

	private void SetDone(bool value)
	{
		done = value;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest result = PhotonRequestUtility.CreateOperationRequest(GetOperationCode());
		return result;
	}

	protected override ReadOnlyDictionary<CubeTypeID, ItemDefinition2> ParseResponse(OperationResponse response)
	{
		ReadOnlyDictionary<CubeTypeID, ItemDefinition2> result = PhotonRequestUtility.ParseCubeTypes(response, 157);
		// Within this class done is set only here, so a failed request leaves isDone false.
		SetDone(true);
		return result;
	}

	private static void NoOp()
	{
	}

	void CubeTypesRequest.ResetCache()
	{
		ClearCachedResponse();
	}
}
