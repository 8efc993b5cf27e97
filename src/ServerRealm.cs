/// <summary>
/// The servers that a request names as its realm, as the code it hands to its base request.
/// </summary>
internal static class ServerRealm
{
    public const int MASTER = 0;
}
