/*
 * Protocol operation that only changes the base by returning operation code 10.
 */
using Mothership;

internal sealed class ProtocolOperation : ProtocolOperationBase
{
	public ProtocolOperation() {}

	protected override int GetOperationCode()
	{
		return 10;
	}
}
