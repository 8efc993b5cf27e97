using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the default paint palette once and keeps it in GlobalState.Profile; later runs answer
/// with a copy of it, so a caller that edits its table leaves the cache as it was.
/// </summary>
internal sealed class GetDefaultColorPaletteRequest : ServiceRequestBase9<ColorTable>, ConfigService
{
    bool done;

    public GetDefaultColorPaletteRequest() : base(StringLookup.Lookup(1458746903), Services.Web.Photon.WebServicesOperationCode.GetDefaultColorPalette.ToString(), 3)
    {
    }

    public bool isDone
    {
        get { return done; }
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.GetDefaultColorPalette;
    }

    public override void Execute()
    {
        if (GlobalState.Profile == null)
        {
            base.Execute();
            return;
        }
        done = true;
        if (GetAnswer() != null && GetAnswer().succeed != null)
        {
            GetAnswer().succeed(new ColorTable(GlobalState.Profile));
        }
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    /// <summary>
    /// Parameter 31 holds the palette in the layout that ColorTable(byte[]) reads.
    /// </summary>
    protected override ColorTable ParseResponse(OperationResponse response)
    {
        GlobalState.Profile = new ColorTable((byte[])response.Parameters[31]);
        done = true;
        return new ColorTable(GlobalState.Profile);
    }

    protected override void FailWith(Exception exception)
    {
        done = true;
        base.FailWith(exception);
    }
}
