/// <summary>
/// Immutable retry settings: attempt count, interval and whether backoff applies, fixed at
/// construction.
/// </summary>
internal sealed class RetryPolicy
{
	public readonly int attemptCount;
	public readonly int interval;
	public readonly bool backoff;

	public RetryPolicy(int attemptCount, int interval, bool backoff)
	{
		this.attemptCount = attemptCount;
		this.interval = interval;
		this.backoff = backoff;
	}
}
