/*
 * Return payload with one flag for whether the target robot was destroyed. It is false by default
 * and after SetDefaultReturnResults, or taken from the constructor argument.
 */
namespace PlayMaker
{
	/// <summary>
	/// Return for the <see cref="CheckTargetRobotDestroyedRequest"/>.
	/// </summary>
	public class CheckTargetRobotDestroyedRequestReturn : IPlaymakerRequestReturnResults
	{
		public CheckTargetRobotDestroyedRequestReturn ()
		{
			hasDestroyedTargetRobot = false;
		}
		public CheckTargetRobotDestroyedRequestReturn (bool a)
		{
			hasDestroyedTargetRobot = a;
		}
		public bool hasDestroyedTargetRobot;
		
		public void SetDefaultReturnResults ()
		{
			hasDestroyedTargetRobot = false;
		}
	}
}
