/*
 * Fetches power-bar settings through the cached Photon operation base and builds a ProfileData2
 * from the reply. The request holds a single parameter. ParseResponse reads the table under key 61
 * and marks the task done. Execute4 discards the cached response.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class FetchHfRequest : CachedOperation<ProfileData2>, IUpdateRequest, IServiceRequest, IAnswerOnComplete<ProfileData2>, ITask, IAbstractTask
{
	private bool done;

	public FetchHfRequest()
		: base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458808700), 3)
	{
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest request = new OperationRequest();
		// The request carries only flag 191 set to true; BuildRequest sets the operation code.
		request.Parameters = new Dictionary<byte, object>
		{
			{
				191,
				true
			}
		};
		return request;
	}

	public bool isDone
	{
		get
		{
			return done;
		}
	}

	private void SetIsDone(bool value)
	{
		done = value;
	}

	protected override byte GetOperationCode()
	{
		return (byte)Services.Web.Photon.WebServicesOperationCode.GetPowerBarSettingsData;
	}

	protected override ProfileData2 ParseResponse(OperationResponse response)
	{
		// Throws if key 61 is missing or holds another type. In that case SetIsDone is never
		// reached and isDone stays false.
		Hashtable hashtable = (Hashtable)((Dictionary<byte, object>)response.Parameters)[(byte)61];
		ProfileData2 result = new ProfileData2(hashtable);
		SetIsDone(true);
		return result;
	}

	void IUpdateRequest.Execute4()
	{
		ClearCachedResponse();
	}
}
