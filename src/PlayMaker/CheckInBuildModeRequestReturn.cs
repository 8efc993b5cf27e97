/*
 * Return payload with one public isInBuildMode flag. The parameterless constructor and
 * SetDefaultReturnResults both clear it to false.
 */
namespace PlayMaker
{
	/// <summary>
	/// Return for a <see cref="CheckInBuildModeRequest"/>.
	/// </summary>
	public class CheckInBuildModeRequestReturn : IPlaymakerRequestReturnResults
	{
		public CheckInBuildModeRequestReturn ()
		{
			isInBuildMode = false;
		}

		public CheckInBuildModeRequestReturn (bool a)
		{
			isInBuildMode = a;
		}
		
		public bool isInBuildMode;
		
		public void SetDefaultReturnResults ()
		{
			isInBuildMode = false;
		}
	}
}
