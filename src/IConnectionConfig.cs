/// <summary>
/// Configure takes an id, a count, an enabled flag and a NetworkConfig, and there is a Release
/// call.
/// </summary>
internal interface IConnectionConfig
{
    void Configure(int id, int count, bool enabled, NetworkConfig config);
    void Release();
}
