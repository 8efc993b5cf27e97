/*
 * Turns the injected stage into an operation request with one parameter, reports success when the
 * response code is zero, and sets isDone on both response and failure. A task waiting on it
 * therefore ends either way.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Sends the injected tutorial stage; the login sequence sends stage 0 before switching to the
/// tutorial robot.
/// </summary>
internal sealed class UpdateTutorialStageRequest : ServiceRequestBase9<bool>, IUpdateTutorialStageRequest, Svelto.Tasks.ITask
{
    int stage;
    bool done;

    public UpdateTutorialStageRequest() : base(StringLookup.Lookup(1458746903), Services.Web.Photon.WebServicesOperationCode.UpdateTutorialStage.ToString(), 3)
    {
    }

    public bool isDone
    {
        get { return done; }
    }

    public void Inject(ItemIndex2 tutorialStage)
    {
        // Inject must be called before the request is built; otherwise stage keeps its default of
        // 0.
        stage = tutorialStage.Value;
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.UpdateTutorialStage;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object> { { 120, stage } },
            OperationCode = GetOperationCode()
        };
    }

    protected override bool ParseResponse(OperationResponse response)
    {
        done = true;
        // done is set before the result is judged, so any non-zero return code still ends the
        // task, with false.
        return response.ReturnCode == 0;
    }

    protected override void FailWith(Exception exception)
    {
        done = true;
        // Marks the request done before the base failure handling runs.
        base.FailWith(exception);
    }
}
