using System;
using ExitGames.Client.Photon;

/// <summary>
/// The plain-answer service command as the web service requests name its parts: the level is
/// the command's priority, the flags its retry count, and the request it builds is the operation
/// it sends.
/// </summary>
internal abstract class EnumBase : PhotonCommandBase
{
	protected EnumBase(string title, string message, int code) : base(title, message, code)
	{
	}

	protected abstract short Level();

	protected abstract byte Flags();

	protected new abstract OperationRequest BuildRequest();

	protected sealed override short Priority()
	{
		return Level();
	}

	protected sealed override byte RetryCount()
	{
		return Flags();
	}

	protected sealed override OperationRequest CreateOperationRequest()
	{
		return BuildRequest();
	}

	/// <summary>
	/// Whether the caller goes on without waiting for the server's answer.
	/// </summary>
	public virtual bool IsNonBlocking()
	{
		return false;
	}

	protected override void FailWith(Exception exception)
	{
		OnFailed(exception);
	}

	protected virtual void OnFailed(Exception exception)
	{
		base.FailWith(exception);
	}
}
