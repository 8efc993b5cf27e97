/*
 * Photon command with operation code 14 that sends the injected member name under parameter key 1.
 * On response it updates the cached roster only when the cache reports IsNew and contains that
 * member. A roster of two or fewer is then replaced by a new RosterList; otherwise only that
 * member is removed. The Clone of the result is then published as a ChatMessageEvent.
 */
using System;
using Svelto.ServiceLayer;

internal sealed class RequestProfileRequest : ServiceCommandBase, RemoveMemberRequest, IServiceRequest<string>, IAnswerOnComplete, IServiceRequest
{
    private string _memberName;

    public RequestProfileRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458765960), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 14;
    }

    public void Inject(string id)
    {
        this._memberName = id;
    }

    public override void HandleResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
        // The response content is not read; only the cache state decides what happens.
        if (SessionCache.serviceCache.IsNew() && SessionCache.serviceCache.ContainsMember(this._memberName))
        {
            // For example, a roster of 2 that holds the member is replaced, while one of 3 loses
            // only that member and keeps 2.
            if (SessionCache.serviceCache.Count() <= 2)
            {
                SessionCache.serviceCache = new RosterList();
            }
            else
            {
                SessionCache.serviceCache.RemoveMember(this._memberName);
            }
            // Publishes the Clone result rather than the cache object itself.
            GlobalEventBus.Instance().Publish<ChatMessageEvent, RosterList>((RosterList)SessionCache.serviceCache.Clone());
        }
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest();
        operationRequest.OperationCode = this.GetOperationCode();
        operationRequest.Parameters = new System.Collections.Generic.Dictionary<byte, object>();
        operationRequest.Parameters[1] = this._memberName;
        return operationRequest;
    }
}
