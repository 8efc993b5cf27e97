/*
 * Requests prebuilt robot data with operation 4 and no parameters, wraps the dictionary under
 * response key 1 in a PrebuiltRobotsDependency, and marks isDone. ClearCache, reachable only
 * through IRefreshable, calls the base ClearCachedResponse.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal sealed class PrebuiltRobotsRequest : CachedOperation<PrebuiltRobotsDependency>, IRefreshable
{
	[System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
	private bool done;

	public PrebuiltRobotsRequest()
		: base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458810393), 3)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override byte GetOperationCode()
	{
		return 4;
	}

	public bool isDone
	{
		get
		{
			return done;
		}
	}

	private void SetDone(bool a)
	{
		done = a;
	}

	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest
		{
			OperationCode = GetOperationCode(),
			Parameters = new Dictionary<byte, object>()
		};
	}

	protected override PrebuiltRobotsDependency ParseResponse(OperationResponse a)
	{
		// If key 1 is missing or holds another type, this line throws before SetDone, so isDone
		// stays false.
		PrebuiltRobotsDependency prebuiltRobotsDependency = new PrebuiltRobotsDependency((Dictionary<string, Hashtable>)a.Parameters[1]);
		SetDone(true);
		return prebuiltRobotsDependency;
	}

	void IRefreshable.ClearCache()
	{
		ClearCachedResponse();
	}
}
