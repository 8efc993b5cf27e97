using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Photon operation of the social service: executing it queues it on the global event bus's
/// connection. A response succeeds on return code 0 whatever parameters it holds, since an absent
/// parameter is an answer too (no clan, no friends); any other code is a server error.
/// </summary>
internal abstract class RequestBase2<T> : PhotonOperation<T>
{
	protected RequestBase2(string title, string message, int code) : base(title, message, code)
	{
	}

	public override void Execute()
	{
		GlobalEventBus.Instance().Dispatch(new ServiceRegistration(this));
	}

	public override void HandleResponse(OperationResponse response)
	{
		if (response.ReturnCode != 0)
			HandleServerError(response);
		else
			OnSuccess(response);
	}

	protected override byte GetParameterKey()
	{
		return 0;
	}

	protected override short GetServerErrorCode()
	{
		return 0;
	}
}
