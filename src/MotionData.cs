/// <summary>
/// Value type holding an integer position, a grounded flag and a Byte3 direction, all set by its
/// constructor.
/// </summary>
struct MotionData
{
	public int PositionX;
	public int PositionY;
	public int PositionZ;	
	public bool IsGrounded;
	public Byte3 Direction;
	
	public MotionData(int positionX, int positionY, int positionZ, bool isGrounded, Byte3 direction)
	{
		PositionX = positionX;
		PositionY = positionY;
		
		PositionZ = positionZ;
		IsGrounded = isGrounded;
		Direction = direction;
	}
}
