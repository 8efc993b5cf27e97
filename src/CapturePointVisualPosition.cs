/// <summary>
/// Near, middle and far capture-point positions; count equals their number, three.
/// </summary>
public enum CapturePointVisualPosition
{
	Near = 0,
	Middle = 1,
	Far = 2,
	count = 3,
}
