/// <summary>
/// The server a request goes to, as the code that its base request takes. The master server's is
/// the code that the other requests of the master's title pass.
/// </summary>
internal static class ServerRealm
{
	public const int MASTER = 3;
}
