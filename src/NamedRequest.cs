/// <summary>
/// Immutable pairing of a name with a ClanRole payload.
/// </summary>
internal sealed class NamedRequest
{
	public readonly string Name;

	public readonly ClanRole Payload;

	public NamedRequest(string name, ClanRole payload)
	{
		Name = name;
		Payload = payload;
	}
}
