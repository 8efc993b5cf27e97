/*
 * Sends a session operation that carries one key as an int parameter, using code 56. The key must
 * be set through Inject before the request is built. HandleResponse does nothing, so sending the
 * request is its whole effect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

sealed class ReadyStatusRequest : QuitOnErrorCommand, SessionRequest2, IServiceRequest<uint>
{
	public bool IsReady()
	{
		return this.isReady;
	}

	void SetReady(bool ready)
	{
		this.isReady = ready;
	}

	public ReadyStatusRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458813173),
						3)
	{
	}

	public void Inject(uint key)
    {
        this.requestKey = key;
    }

    protected override byte GetOperationCode() { return 56; }

    protected override OperationRequest CreateOperationRequest()
    {
        // Convert.ToInt32 throws OverflowException for keys above int.MaxValue, such as
        // 3000000000.
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>
            {
                {
                    (byte)45,
                    Convert.ToInt32(this.requestKey)
                }
            },
            OperationCode = this.GetOperationCode()
        };
    }

    public override void HandleResponse(OperationResponse response)
    {
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool isReady;
    uint requestKey;
}
