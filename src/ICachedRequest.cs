/// <summary>
/// A request whose answer is cached until ClearCache.
/// </summary>
internal interface ICachedRequest
{
	void ClearCache();
}
