/// <summary>
/// Mutable holder for a single float time stamp.
/// </summary>
internal sealed class TimedState
{
	public float timeStamp;
}
