using System;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using ProtoBuf;
using Simulation;
using Svelto.Context;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class AnswerableRequest : SetConfigRequest, IServiceRequest<PlaceholderComponent>, IServiceRequest
{
    private PlaceholderComponent result;
    private Svelto.ServiceLayer.IServiceAnswer<PlaceholderComponent> answer;
    public AnswerableRequest() {
        result = null;
    }

    public void Inject(PlaceholderComponent value) {
        result = value;
    }

    /// <summary>
    /// Returning this lets the caller chain Execute.
    /// </summary>
    public Svelto.ServiceLayer.IServiceRequest WithAnswer(Svelto.ServiceLayer.IServiceAnswer<PlaceholderComponent> myAnswer) {
        this.answer = myAnswer;
        return this;
    }

    /// <summary>
    /// The answer runs synchronously with whatever value was injected, which can be null. Without
    /// an answer, or without a success callback, nothing happens.
    /// </summary>
    public void Execute() {
        if (answer != null && answer.succeed != null) {
            answer.succeed(result);
        }
    }
}
