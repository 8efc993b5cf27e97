/// <summary>
/// Immutable log record. The short constructor stamps the current local time and no code, and a
/// null message is stored as an empty string.
/// </summary>
internal struct LogEntry {
	public readonly LogSource Source;
	public readonly string Message;
	public readonly System.DateTimeOffset Timestamp;
	public readonly System.Nullable<int> Code;
	public LogEntry(LogSource source, string message) : this(source, message, System.DateTimeOffset.Now, (System.Nullable<int>) null) {}
	public LogEntry(LogSource source, string message, System.DateTimeOffset timestamp, System.Nullable<int> code)
	{
		Source = source;
		Message = message ?? string.Empty;
		Timestamp = timestamp;
		Code = code;
	}
}
