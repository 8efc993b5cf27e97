/// <summary>
/// Where AssetDownloader took a texture that it hands to its callback from: the local cache, or
/// the server (then it is kept in the cache as well).
/// </summary>
internal enum ResourceCallback
{
    Cached,
    Downloaded
}
