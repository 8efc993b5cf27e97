/*
 * Service request with operation code 110 that fetches a flag and count pair and caches it in
 * GlobalState.FlagCounts. Once a value is cached, Execute answers from the cache instead of
 * sending a request, so the first parsed response serves every later call. isDone becomes true on
 * a parsed response, on a failure, or on a cache hit.
 */
using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class CustomOperationRequest2 : ServiceRequestBase9<FlagCountMessage>, AvatarRequest, IServiceRequest, IAnswerOnComplete<FlagCountMessage>, Svelto.Tasks.ITask, Svelto.Tasks.IAbstractTask
{
    public CustomOperationRequest2() : base(StringLookup.Lookup(1458746903U), StringLookup.Lookup(1458807054U), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 110;
    }

    public bool isDone
    {
        get;
        private set;
    }

    protected override FlagCountMessage ParseResponse(OperationResponse response)
    {
        this.isDone = true;
        // When parameter 130 is true the count is 0 and parameter 129 is not read.
        bool flag = (bool)response.Parameters[(byte)130];
        int value;
        if (flag)
        {
            value = 0;
        }
        else
        {
            value = (int)response.Parameters[(byte)129];
        }
        int count = value;
        GlobalState.FlagCounts = new FlagCountMessage(flag, count);
        return GlobalState.FlagCounts;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest();
    }

    protected override void FailWith(Exception exception)
    {
        this.isDone = true;
        base.FailWith(exception);
    }

    public sealed override void Execute()
    {
        // A cache hit needs an answer set beforehand; without one this throws instead of
        // completing.
        bool flag = GlobalState.FlagCounts != null;
        if (flag)
        {
            this.isDone = true;
            IServiceAnswer<FlagCountMessage> serviceAnswer = this.GetAnswer();
            bool flag2 = serviceAnswer != null;
            if (flag2)
            {
                serviceAnswer.succeed(GlobalState.FlagCounts);
            }
            else
            {
                throw new Exception(StringLookup.Lookup(1458807150));
            }
        }
        else
        {
            base.Execute();
        }
    }
}
