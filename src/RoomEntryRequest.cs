/*
 * Server command that copies room info fields into private state. When the request is built, it
 * packs them as Photon operation code 7 with five numbered parameters.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class RoomEntryRequest : ServerActionCommand, IRoomEntryRequest, IServiceRequest<RoomInfoData>, IAnswerOnComplete, IServiceRequest
{
	private LogEntry entry;

	private bool enabled;

	private int number;

	private string label;

	public RoomEntryRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458746955), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 7;
	}

	/// <summary>
	/// Inject must be called before the request is built, because CreateOperationRequest reads all
	/// four fields it sets.
	/// </summary>
	public void Inject(RoomInfoData info)
	{
		this.entry = info.aift;
		// The flag that is sent is the negation of the incoming room field.
		this.enabled = !info.aifv;
		this.number = info.aifu;
		this.label = info.aifs;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new Dictionary<byte, object>
			{
				{ 9, this.entry.Source },
				{ 10, this.enabled },
				{ 11, this.number },
				{ 2, this.entry.Message },
				{ 7, this.label }
			}
		};
	}
}
