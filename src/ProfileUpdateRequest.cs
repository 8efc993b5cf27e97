/*
 * Service request with operation code 121 that sends the three boolean flags of an injected
 * CubePermissions under keys 141, 140 and 142. Inject must run before CreateOperationRequest,
 * which reads the stored value.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal sealed class ProfileUpdateRequest : QuitOnErrorCommand, ICommandRequest, Svelto.ServiceLayer.IServiceRequest<CubePermissions>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
    private CubePermissions _permissions;

    public ProfileUpdateRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458814221), 0)
    {
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            OperationCode = this.GetOperationCode(),
            Parameters = new Dictionary<byte, object>
            {
                {
                    141,
                    this._permissions.IsProtected
                },
                {
                    140,
                    this._permissions.IsLocked
                },
                {
                    142,
                    this._permissions.IsRestricted
                }
            }
        };
    }

    /// <summary>
    /// This is an explicit interface implementation, so it can be called only through
    /// IServiceRequest&lt;CubePermissions&gt;, not on the class type.
    /// </summary>
    void Svelto.ServiceLayer.IServiceRequest<CubePermissions>.Inject(CubePermissions permissions)
    {
        this._permissions = permissions;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 121;
    }
}
