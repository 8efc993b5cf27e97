internal sealed partial class TaskWaitSequence
{
	/// <summary>
	/// What the player chose in the error dialog of a failed task: nothing yet, retry or cancel.
	/// </summary>
	internal enum SequenceOutcome
	{
		Pending,
		Retry,
		Cancelled,
	}
}
