using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// A Photon command whose success carries a result: the response is parsed into T and passed to
/// the typed answer, which also gets the failures. OnRequestFinished runs once the request has
/// ended either way.
/// </summary>
internal abstract class PhotonResultCommandBase<T> : PhotonCommandBase, IAnswerOnComplete<T>
{
    private IServiceAnswer<T> typedAnswer;
    private T result;

    protected PhotonResultCommandBase(string title, string message, int code) : base(title, message, code)
    {
    }

    protected abstract T ParseResponse(OperationResponse response);

    public IServiceRequest SetAnswer(IServiceAnswer<T> serviceAnswer)
    {
        typedAnswer = serviceAnswer;
        return this;
    }

    /// <summary>
    /// Only a successful response is parsed; PhotonCommandBase reports the others as server errors.
    /// </summary>
    public override void HandleResponse(OperationResponse response)
    {
        if (response.ReturnCode == 0)
        {
            result = ParseResponse(response);
        }
    }

    protected virtual void OnRequestFinished()
    {
    }

    protected override void Succeed()
    {
        OnRequestFinished();
        if (typedAnswer != null && typedAnswer.succeed != null)
        {
            typedAnswer.succeed(result);
        }
    }

    protected override IServiceFailedAnswer FailureAnswer()
    {
        return typedAnswer;
    }

    protected override void FailWith(Exception exception)
    {
        OnRequestFinished();
        base.FailWith(exception);
    }
}
