/*
 * Sends a player's control settings to the server and, when the call returns, stores them locally.
 * Inject must run first, because both CreateOperationRequest and ParseResponse read the stored
 * profile. The profile's flags, control type and options are put into the Photon request
 * parameters.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class ControlSettingsRequest2 : ServiceRequestBase9<ControlSettings>, IOperationRequest3, IServiceRequest<ControlProfile>
{
    ControlProfile profile;

    public ControlSettingsRequest2() : base("player.controlsettings", "set", 0)
    {
    }

    public void Inject(ControlProfile controlProfile)
    {
        this.profile = controlProfile;
    }

    #region PhotonActions

    protected override byte GetOperationCode()
    {
        return 115;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        var request = new OperationRequest();
        request.Parameters = new Dictionary<byte, object>();
        request.Parameters[45] = Convert.ToInt32(this.profile.flags);
        request.Parameters[59] = (int) this.profile.controlSettings.controlType;
        request.Parameters[60] = this.profile.controlSettings.options();

        request.OperationCode = this.GetOperationCode();

        return request;
    }

    protected override ControlSettings ParseResponse(OperationResponse response)
    {
        // The response is not read: the injected settings are written into the GlobalState entity
        // keyed by profile.flags and returned as the result.
        GlobalState.EntityById[this.profile.flags].controlSettings = this.profile.controlSettings;

        return this.profile.controlSettings;
    }

    #endregion
}
