/*
 * A parameterless web-service request for the CPU settings that also serves as a pollable task:
 * isDone turns true once the request ends, whether the reply was parsed or the request failed.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the CPU settings: base and bonus capacity and the cosmetic limits, read by CounterSet
/// from the table under parameter 75.
/// </summary>
internal sealed class LoadCpuSettingsRequest : ServiceRequestBase9<CounterSet>, LoadStatsRequest, Svelto.Tasks.ITask
{
    bool done;

    public LoadCpuSettingsRequest() : base(StringLookup.Lookup(1458746903), WebServicesOperationCode.LoadCpuSettings.ToString(), 3)
    {
    }

    public bool isDone
    {
        get { return done; }
    }

    protected override byte GetOperationCode()
    {
        return (byte)WebServicesOperationCode.LoadCpuSettings;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    protected override CounterSet ParseResponse(OperationResponse response)
    {
        // Set before the table is read, so isDone is true even if the cast below throws.
        done = true;
        return new CounterSet((Hashtable)response.Parameters[75]);
    }

    protected override void FailWith(Exception exception)
    {
        // A failure marks the task done too, so a poller does not wait forever.
        done = true;
        base.FailWith(exception);
    }
}
