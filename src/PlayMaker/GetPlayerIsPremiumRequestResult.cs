/*
 * Return payload with one premium-account flag. It is false by default and after
 * SetDefaultReturnResults, and is otherwise set from the constructor.
 */
namespace PlayMaker
{
	/// <summary>
	/// A result for <see cref="GetPlayerIsPremiumRequest"/>.
	/// </summary>
	public class GetPlayerIsPremiumRequestResult : IPlaymakerRequestReturnResults
	{
		public bool IsPremium;
		
		public GetPlayerIsPremiumRequestResult ()
		{
			IsPremium = false;
		}

		public GetPlayerIsPremiumRequestResult (bool result)
		{
			IsPremium = result;
		}

		public void SetDefaultReturnResults ()
		{
			IsPremium = false;
		}
	}
}
