using System;

namespace PlayMaker
{
	/// <summary>
	/// Flush last crate to local inventory and reload local inventory.
	/// </summary>
	public class FlushLastCrateAndInventoryRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, FlushLastCrateAndInventoryRequestReturn>
	{
		/// <summary>
		/// No input is needed, so null is passed as the parameters.
		/// </summary>
		public FlushLastCrateAndInventoryRequest (Action<FlushLastCrateAndInventoryRequestReturn> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
