using System;
using LootingActions;

namespace PlayMaker
{
	/// <summary>
	/// Returns the crate type for the current crate.
	/// </summary>
	public class GetCrateTypeRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, GetCrateTypeRequestResult>
	{
		/// <summary>
		/// Takes no input and passes null; the crate is whichever one the handler treats as
		/// current.
		/// </summary>
		public GetCrateTypeRequest (Action<GetCrateTypeRequestResult> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
