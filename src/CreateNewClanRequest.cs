/*
 * Builds the clan-creation request from an injected ClanData; Inject must run first, since every
 * parameter is read from it.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// Creates a clan with operation code 31, sending the injected clan's name, tag, type and emblem.
/// </summary>
internal sealed class CreateNewClanRequest : ServiceCommandBase, ICreateNewClanRequest, Svelto.ServiceLayer.IServiceRequest<ClanData>, Svelto.ServiceLayer.IAnswerOnComplete
{
    private ClanData clan;

    public CreateNewClanRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458813484), 0)
    {
    }

    public void Inject(ClanData data)
    {
        clan = data;
    }

    protected override byte GetOperationCode()
    {
        return 31;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        // The tag is sent under the ClanDescription key and the type as its int value; all four
        // entries are added even when a value is null.
        return new OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = new Dictionary<byte, object>
            {
                { (byte)SocialParameterCode.ClanName, clan.Name },
                { (byte)SocialParameterCode.ClanDescription, clan.Tag },
                { (byte)SocialParameterCode.ClanType, (int)clan.Type },
                { (byte)SocialParameterCode.ClanAvatar, clan.Emblem }
            }
        };
    }
}
