using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Fetches the player's pending clan invitations with operation code 39 and keeps them in the
/// session cache; unless a refresh is forced, invitations already cached are answered at once.
/// Each invitation in the response carries the same parameters as a clan invite event.
/// </summary>
internal sealed class ClanInvitesFetchRequest : RequestBase2<ServerEndpoint[]>, ClanInvitesRequest, IServiceRequest, IAnswerOnComplete<ServerEndpoint[]>, ITask, IAbstractTask
{
	private bool forceRefresh;
	private bool saveComplete;
	private bool done;

	public ClanInvitesFetchRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458766418), 0)
	{
	}

	public bool isDone
	{
		get { return done; }
	}

	public void SetForceRefresh(bool force)
	{
		forceRefresh = force;
	}

	public void SetSaveComplete(bool complete)
	{
		saveComplete = complete;
	}

	public override void Execute()
	{
		done = false;
		if (!forceRefresh && SessionCache.lookupByKey != null)
		{
			done = true;
			if (GetAnswer() != null && GetAnswer().succeed != null)
			{
				GetAnswer().succeed(EnumerableExtensions.ToArray(SessionCache.lookupByKey.Values));
			}
			return;
		}
		base.Execute();
	}

	protected override byte GetOperationCode()
	{
		return 39;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = GetOperationCode(),
			Parameters = new Dictionary<byte, object>()
		};
	}

	protected override ServerEndpoint[] ParseResponse(OperationResponse response)
	{
		Dictionary<string, ServerEndpoint> invites = new Dictionary<string, ServerEndpoint>();
		object value;
		if (response.Parameters.TryGetValue((byte)SocialParameterCode.Clans, out value))
		{
			foreach (Dictionary<byte, object> parameters in (Dictionary<byte, object>[])value)
			{
				string clanName = (string)parameters[1];
				ServerEndpoint clan = new ServerEndpoint(clanName, (string)parameters[31], (int)parameters[35], new FlagCountMessage((bool)parameters[13], (int)parameters[14]));
				if (!invites.ContainsKey(clanName))
				{
					invites.Add(clanName, clan);
				}
			}
		}
		SessionCache.lookupByKey = invites;
		done = true;
		return EnumerableExtensions.ToArray(invites.Values);
	}
}
