/*
 * A Photon operation request with operation code 55 and a single parameter under key 94, which
 * holds the value given to Inject. Responses are ignored. Inject has to run before the request is
 * created.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal sealed class ChatToggleRequest : QuitOnErrorCommand, RobotGrantRequest
{
	public ChatToggleRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458805951), 0)
	{
	}

	public void Inject(int value)
	{
		this._value = value;
	}

	protected override byte GetOperationCode()
	{
		return 55;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>
			{
				{
					94,
					this._value
				}
			},
			OperationCode = this.GetOperationCode()
		};
	}

	public override void HandleResponse(OperationResponse response)
	{
	}

	/// <summary>
	/// Sent as -1 when Inject is not called before CreateOperationRequest builds the parameter
	/// dictionary.
	/// </summary>
	private int _value = -1;
}
