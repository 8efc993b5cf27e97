/// <summary>
/// Control types; NotSet is -1, and Count, 2, equals the real types.
/// </summary>
public enum ControlType
{
	NotSet = -1,
	CameraControl = 0,
	KeyboardControl = 1,
	Count = 2,
}
