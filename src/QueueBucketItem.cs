/// <summary>
/// One input of a remote machine, queued as it came from the server; the setters take the
/// values in the order that MachineInputRouter maps them onto the machine's input.
/// </summary>
internal sealed class QueueBucketItem : DefaultValueHolder
{
	public float horizontalAxis;

	public float forwardAxis;

	public bool moveUpwards;

	public bool moveDown;

	public bool pulseAR;

	public bool toggleLight;

	public bool strafeLeft;

	public bool strafeRight;

	public void ajwn(float value)
	{
		horizontalAxis = value;
	}

	public void ajwo(float value)
	{
		forwardAxis = value;
	}

	public void ajwp(bool value)
	{
		moveUpwards = value;
	}

	public void ajwq(bool value)
	{
		moveDown = value;
	}

	public void ajww(bool value)
	{
		toggleLight = value;
	}

	public void ajwx(bool value)
	{
		strafeLeft = value;
	}

	public void ajwy(bool value)
	{
		strafeRight = value;
	}
}
