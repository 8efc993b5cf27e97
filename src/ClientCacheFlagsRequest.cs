/*
 * Reports ClientCache's loaded and pending flags as a FlagPair3 and clears the pending flag on
 * every Execute.
 */
using Svelto.ServiceLayer;

class ClientCacheFlagsRequest : ServiceRequestBase10, IServiceRequest, IAnswerOnComplete<FlagPair3>
{
    IServiceAnswer<FlagPair3> answer;

    public ClientCacheFlagsRequest()
    {

    }
    public void Execute()
    {
        FlagPair3 result = new FlagPair3(ClientCache.isLoaded, ClientCache.isPending);
        // The flag is captured before the reset, so the answer carries the old pending value. The
        // reset happens even when no answer is set.
        ClientCache.isPending = false;
        
        if (answer != null && answer.succeed != null)
        {
            answer.succeed(result);
        }
        
    }

    public IServiceRequest SetAnswer(IServiceAnswer<FlagPair3> _answer)
    {
        answer = _answer;
        return this;
    }
}
