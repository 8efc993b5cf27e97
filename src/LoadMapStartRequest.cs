/*
 * Service request that looks up the scene's MapBasedAudioEvents and answers with its GameStart
 * string, or reports a failure when none exists.
 */
using System;
using Simulation;
using Svelto.ServiceLayer;

internal sealed class LoadMapStartRequest : ILoadMapStartRequest, IServiceRequest, IAnswerOnComplete<string>
{
    private IServiceAnswer<string> _answer;

    public void Execute()
    {
        MapBasedAudioEvents mapBasedAudioEvents = UnityEngine.Object.FindObjectOfType<MapBasedAudioEvents>();
        if (mapBasedAudioEvents == null)
        {
            // The failure is raised only when an answer with a failed callback is set; otherwise a
            // missing object produces no callback.
            if (this._answer != null && this._answer.failed != null)
            {
                ServiceBehaviour serviceBehaviour = new ServiceBehaviour(StringLookup.Lookup(1458804615), StringLookup.Lookup(1458804715));
                serviceBehaviour.exceptionThrown = new Exception(StringLookup.Lookup(1458804693));
                this._answer.failed.Invoke(serviceBehaviour);
            }
        }
        else
        {
            // This path uses the answer without a null check, so SetAnswer must be called first.
            this._answer.succeed.Invoke(mapBasedAudioEvents.GameStart);
        }
    }

    public IServiceRequest SetAnswer(IServiceAnswer<string> answer)
    {
        this._answer = answer;
        return this;
    }
}
