/*
 * A Photon operation request with operation code 9 and a single parameter under key 45, which
 * holds the id given to Inject. Responses are ignored. Inject has to run before the request is
 * created.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal sealed class ChatIdRequest : QuitOnErrorCommand, RobotRequest2
{
	public ChatIdRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458806111), 0)
	{
	}

	public void Inject(int Id)
	{
		this._id = Id;
	}

	protected override byte GetOperationCode()
	{
		return 9;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>
			{
				{
					45,
					this._id
				}
			},
			OperationCode = this.GetOperationCode()
		};
	}

	public override void HandleResponse(OperationResponse response)
	{
	}

	/// <summary>
	/// Stays at -1 when Inject is not called before CreateOperationRequest builds the parameter
	/// dictionary.
	/// </summary>
	private int _id = -1;
}
