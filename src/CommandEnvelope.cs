/// <summary>
/// Pairs a command handle with an optional payload, which is null by default; both fields are
/// readonly.
/// </summary>
internal sealed class CommandEnvelope
{
	public readonly CommandHandle Command;

	public readonly object Payload;

	public CommandEnvelope(CommandHandle command, object payload = null)
	{
		this.Payload = payload;
		this.Command = command;
	}
}
