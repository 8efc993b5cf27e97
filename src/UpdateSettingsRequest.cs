/*
 * Sends the two flags of a FlagPair to the server as a string-to-bool map and, on reply, makes
 * that pair the global active state. Inject must set the pair before the request is built.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

sealed class UpdateSettingsRequest : QuitOnErrorCommand, SettingsLoader, IServiceRequest<FlagPair>, IAnswerOnComplete, IServiceRequest
{
    public UpdateSettingsRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458813899), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 19;
    }

    public override void Execute()
    {
        base.Execute();
    }

    public void Inject(FlagPair settings)
    {
        _settings = settings;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();

        Dictionary<string, bool> settings = new Dictionary<string, bool>();
        settings.Add(StringLookup.Lookup(1458806894), _settings.IsActive);
        settings.Add(StringLookup.Lookup(1458806866), _settings.IsVisible);

        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        // The whole map travels as the single parameter 17.
        parameters.Add(17, settings);
        request.Parameters = parameters;

        return request;
    }

    public override void HandleResponse(OperationResponse response)
    {
        // The reply is accepted only when an active state already exists; otherwise an exception
        // is thrown and the new pair is not applied.
        if (!GlobalState.ActiveState.HasValue)
        {
            throw new Exception(StringLookup.Lookup(1458813739));
        }

        GlobalState.ActiveState = _settings;
    }

    FlagPair _settings;
}
