/// <summary>
/// How the player controls a robot: by the camera or by the keyboard, and the three options of
/// movement. The server sends and takes the options as an array in the order vertical strafing,
/// sideways driving, tracks turning on the spot.
/// </summary>
internal sealed class ControlSettings
{
	public ControlType controlType;
	public bool verticalStrafing;
	public bool sidewaysDriving;
	public bool tracksTurnOnSpot;

	public ControlSettings()
	{
	}

	/// <summary>
	/// An option missing from the array is off.
	/// </summary>
	public ControlSettings(int controlType, bool[] options)
	{
		this.controlType = (ControlType)controlType;
		verticalStrafing = options.Length > 0 && options[0];
		sidewaysDriving = options.Length > 1 && options[1];
		tracksTurnOnSpot = options.Length > 2 && options[2];
	}

	public bool[] options()
	{
		return new bool[] { verticalStrafing, sidewaysDriving, tracksTurnOnSpot };
	}
}
