/*
 * Return payload with one B-group flag. It is false by default and after SetDefaultReturnResults,
 * and is otherwise set from the constructor.
 */
namespace PlayMaker
{
	/// <summary>
	/// A result for <see cref="GetPlayerABGroupRequest"/>.
	/// </summary>
	public class GetPlayerABGroupRequestResult : IPlaymakerRequestReturnResults
	{
		public bool BGroupUser;
		
		public GetPlayerABGroupRequestResult ()
		{
			BGroupUser = false;
		}

		public GetPlayerABGroupRequestResult (bool bgroup)
		{
			BGroupUser = bgroup;
		}

		public void SetDefaultReturnResults ()
		{
			BGroupUser = false;
		}
	}
}
