/// <summary>
/// Which of the three capture points of a map; sent over the network as a byte.
/// </summary>
public enum CapturePointIndex : byte
{
	First,
	Second,
	Third
}
