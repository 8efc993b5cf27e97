/*
 * Return payload with one premium flag. It is false from the parameterless constructor and after
 * SetDefaultReturnResults, and is otherwise taken from the argument.
 */
using LootingActions;

namespace PlayMaker
{
	/// <summary>
	/// Return for a <see cref="GetCubeIsPremiumRequest"/>.
	/// </summary>
	public class GetCubeIsPremiumRequestResult : IPlaymakerRequestReturnResults
	{
		public bool IsPremium;
		
		public GetCubeIsPremiumRequestResult ()
		{
			IsPremium = false;
		}

		public GetCubeIsPremiumRequestResult (bool result)
		{
			IsPremium = result;
		}

		public void SetDefaultReturnResults ()
		{
			IsPremium = false;
		}
	}
}
