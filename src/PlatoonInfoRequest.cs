/*
 * Gets platoon roster data, answering from SessionCache.serviceCache when a cached roster exists
 * and the request was not canceled, and otherwise sending an operation with no parameters.
 * ParseResponse builds a RosterList from the reply, stores it as the cache, publishes one Clone on
 * GlobalEventBus and returns another. isDone turns true on a cache answer, after parsing, or on
 * failure.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System;
using Svelto.Tasks;

internal sealed class PlatoonInfoRequest : RequestBase2<RosterList>, ClanDataRequest2, IServiceRequest, IAnswerOnComplete<RosterList>, ITask, IAbstractTask
{
    bool done = false;
    bool canceled = false;

    public PlatoonInfoRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458831233), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 18;
    }

    public bool isDone
    {
        get { return done; }
    }

    void SetDone(bool value)
    {
        done = value;
    }

    public void OnCancel()
    {
        canceled = true;
    }

    public override void Execute()
    {
        // A canceled request always goes to the service, as does one with no cached roster;
        // otherwise the answer succeeds at once and no operation is sent.
        if (canceled || SessionCache.serviceCache == null)
        {
            base.Execute();
        }
        else
        {
            SetDone(true);
            GetAnswer().succeed((RosterList)SessionCache.serviceCache.Clone());
        }
    }

    protected override RosterList ParseResponse(OperationResponse response)
    {
        int index;
        var parameters = response.Parameters;
        string platoonId = parameters.GetOrDefault<string>(SocialServiceLayer.Photon.SocialParameterCode.PlatoonId);
        // Without a platoon id, the cache becomes an empty RosterList, so the next uncanceled
        // Execute answers from it.
        if (platoonId != null)
        {
            string platoonLeader = parameters.GetOrDefault<string>(SocialServiceLayer.Photon.SocialParameterCode.PlatoonLeader);
            PlayerQueueEntry[] arr = parameters.GetOrDefault<PlayerQueueEntry[]>(SocialServiceLayer.Photon.SocialParameterCode.UserList);
            RosterList pData = new RosterList(platoonId, platoonLeader);

            for (index = 0; index < arr.Length; index++)
            {
                pData.AddMember(arr[index]);
            }

            SessionCache.serviceCache = pData;
        }
        else
        {
            SessionCache.serviceCache = new RosterList();
        }

        // The event listeners and the caller each receive a separate Clone() result rather than
        // the cached instance.
        GlobalEventBus.Instance().Publish<ChatMessageEvent, RosterList>((RosterList)SessionCache.serviceCache.Clone());
        SetDone(true);
        return (RosterList)SessionCache.serviceCache.Clone();
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode() };
    }

    /// <summary>
    /// Marks the request done before logging and handing the exception to the base, so isDone turns
    /// true on failure as well.
    /// </summary>
    protected override void FailWith(Exception exceptionType)
    {
        SetDone(true);
        Utility.Console.LogError(StringLookup.Lookup(1458831339) + exceptionType);
        base.FailWith(exceptionType);
    }
}
