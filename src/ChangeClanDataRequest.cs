/*
 * Builds the social-service operation that edits a clan from an injected ClanInputModel. Inject
 * has to run before the request is built, since CreateOperationRequest reads the model for every
 * parameter.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// Changes the named clan's data. Only the fields set in the injected model are sent, so the
/// server updates just those.
/// </summary>
internal sealed class ChangeClanDataRequest : ServiceCommandBase, CreateClanRequest
{
    private ClanInputModel model;

    public ChangeClanDataRequest() : base(StringLookup.Lookup(1458746903), SocialOperationCode.ChangeClanData.ToString(), 0)
    {
    }

    public void Inject(ClanInputModel clanInput)
    {
        model = clanInput;
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.ChangeClanData;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        // The current clan name is always sent, even when every other field is left null.
        parameters[(byte)SocialParameterCode.ClanName] = model.clanName;
        if (model.newClanName != null)
        {
            parameters[(byte)SocialParameterCode.NewClanName] = model.newClanName;
        }
        if (model.description != null)
        {
            parameters[(byte)SocialParameterCode.ClanDescription] = model.description;
        }
        if (model.avatar != null)
        {
            parameters[(byte)SocialParameterCode.ClanAvatar] = model.avatar;
        }
        // The type is nullable, so leaving it unset differs from any real value; when set, it is
        // sent as its int value.
        if (model.clanType.HasValue)
        {
            parameters[(byte)SocialParameterCode.ClanType] = (int)model.clanType.Value;
        }
        return new OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = parameters
        };
    }
}
