/// <summary>
/// Immutable record of a server's name, host, port and the credential message given with it at
/// construction.
/// </summary>
internal sealed class ServerEndpoint
{
    public readonly string          name;
    public readonly string          host;
    public readonly int             port;
    public readonly FlagCountMessage credentials;

    public ServerEndpoint(string name, string host, int port, FlagCountMessage credentials)
    {
        this.name = name;
        this.host = host;
        this.port = port;
        this.credentials = credentials;
    }
}
