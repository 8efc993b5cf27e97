/// <summary>
/// Told when the alignment rectifier starts turning a machine upright, and when it ends.
/// </summary>
internal interface IAlignmentRectifierListener
{
	void AlignmentRectifierStarted();
	void AlignmentRectifierEnded();
}
