/*
 * Fetches a byte array for an injected user name and version, either from the cached entry in
 * GlobalState.EntityById or from the server with operation 33. Inject must run before Execute,
 * because both the cache check and the request parameters read userName and version. Either path
 * ends the same way: it sets done, sets progress to 1 and invokes the combined completion callback
 * with true. The server path stores the returned bytes in the cache only when the logged-in user
 * still has the injected name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class AssetBytesRequest : ServiceRequestBase9<byte[]>, AuthenticatedRequest, ITask, IServiceRequest<AssetVersion>, IAnswerOnComplete<byte[]>, IServiceRequest, IAbstractTask
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool done;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float progress;

	private bool forceRefresh;

	private string userName;

	private uint version;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<bool> onComplete;

	public bool isDone
	{
		get
		{
			return this.done;
		}
	}

	private void SetDone(bool value)
	{
		this.done = value;
	}

	public float GetProgress()
	{
		return this.progress;
	}

	private void SetProgress(float value)
	{
		this.progress = value;
	}

	public AssetBytesRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458809927), 3)
	{
	}

	protected override byte GetOperationCode()
	{
		return 33;
	}

	public void Inject(AssetVersion assetVersion)
	{
		this.userName = assetVersion.Name;
		this.version = assetVersion.Version;
	}

	public IAbstractTask AddCompletionCallback(Action<bool> callback)
	{
		this.CombineCallback(callback);
		return this;
	}

	public override void Execute()
	{
		// The server is used when the logged-in user differs from the injected name or no bytes
		// are cached under this version; otherwise the request is answered locally with no round
		// trip.
		if (this.forceRefresh || Authentication.User.Instance().Username != this.userName || GlobalState.EntityById[this.version].sps == null)
		{
			base.Execute();
		}
		else
		{
			if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
			{
				this.GetAnswer().succeed(GlobalState.EntityById[this.version].sps);
			}
			// The cache path marks completion itself, so isDone and GetProgress report a finished
			// request just as they do after a server reply.
			this.SetDone(true);
			this.SetProgress(1f);
			if (this.onComplete != null)
			{
				this.onComplete(true);
			}
		}
	}

	protected override byte[] ParseResponse(OperationResponse response)
	{
		if (Authentication.User.Instance().Username == this.userName)
		{
			// The bytes are cached only for the logged-in user's own name, so a reply for another
			// name never fills the entry that Execute checks.
			GlobalState.EntityById[this.version].sps = (byte[])response.Parameters[33];
		}
		this.SetDone(true);
		this.SetProgress(1f);
		if (this.onComplete != null)
		{
			this.onComplete(true);
		}
		return (byte[])response.Parameters[33];
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new Dictionary<byte, object>
			{
				{
					30,
					this.userName
				},
				{
					31,
					Convert.ToInt32(this.version)
				}
			}
		};
	}

	private void CombineCallback(Action<bool> callback)
	{
		// Appends the callback without a lock: if another thread replaced onComplete between the
		// read and the exchange, CompareExchange returns the newer value and the loop retries the
		// combine on it.
		Action<bool> action = this.onComplete;
		Action<bool> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<bool>>(ref this.onComplete, (Action<bool>)Delegate.Combine(action2, callback), action);
		}
		while (action != action2);
	}
}
