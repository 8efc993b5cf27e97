/// <summary>
/// Six cube faces by direction, plus Other for anything not one of them.
/// </summary>
public enum CubeFace
{
	Up = 0,
	Down = 1,
	Front = 2,
	Back = 3,
	Right = 4,
	Left = 5,
	Other = 6,
}
