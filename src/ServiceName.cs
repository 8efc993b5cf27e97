/// <summary>
/// The names of the client's local services, which their errors give as title.
/// </summary>
internal static class ServiceName
{
	public const string OperationsTimestampService = "OperationsTimestampService";
}
