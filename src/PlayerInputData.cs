/// <summary>
/// One player's input as sent over the network: the two movement axes (asbv, asbw) and the
/// buttons.
/// </summary>
internal struct PlayerInputData
{
	public float asbv;

	public float asbw;

	public bool asbx;

	public bool asby;

	public bool asbz;

	public bool asca;

	public bool ascb;

	public PlayerInputData(float moveX, float moveY, bool primary, bool secondary, bool extraA, bool extraB)
	{
		asbv = moveX;
		asbw = moveY;
		asbx = primary;
		asby = secondary;
		asbz = extraA;
		asca = extraB;
		ascb = false;
	}
}
