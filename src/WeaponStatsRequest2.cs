/*
 * Cached Photon operation with code 137 that requests weapon stats with no parameters and turns
 * response parameter 158, a string-keyed table of Hashtables, into WeaponStatsData per integer id
 * through WeaponStatsRequest.ParseWeaponStats. isDone turns true after a successful parse, and
 * ClearCache drops the cached response through the base class.
 */
using System.Collections.Generic;

using ExitGames.Client.Photon;

sealed class WeaponStatsRequest2 : CachedOperation<IDictionary<int, WeaponStatsData>>, IStatsRequest
{
	bool m_isDone;

	public WeaponStatsRequest2() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458806829), 3)
	{
		serviceBehaviour.SetAlternativeBehaviour(() => {}, "BackendGetWeaponStatsRequest Abort");
	}

	protected override byte GetOperationCode()
	{
		return 137;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest() { OperationCode = GetOperationCode(), Parameters = new Dictionary<byte, object>() };
	}

	protected override IDictionary<int, WeaponStatsData> ParseResponse(OperationResponse operationResponse)
	{
		// A missing key or a payload of another type throws here, before m_isDone is set, so
		// isDone stays false after a failed parse.
		var payload = (Dictionary<string, Hashtable>)operationResponse.Parameters[158];

		var ret = WeaponStatsRequest.ParseWeaponStats(payload);

		m_isDone = true;

		return ret;
	}

	public bool isDone { get { return m_isDone; } }

	void IStatsRequest.ClearCache()
	{
		ClearCachedResponse();
	}
}
