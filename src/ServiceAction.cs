/// <summary>
/// What a local service was doing when it failed.
/// </summary>
internal enum ServiceAction
{
	LoadOperationTimestamp
}
