using System;

namespace PlayMaker
{
	/// <summary>
	/// Determines whether there any more crates left to unlock.
	/// </summary>
	public class HasMoreCratesLeftRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, HasMoreCratesLeftRequestReturn>
	{
		public HasMoreCratesLeftRequest (Action<HasMoreCratesLeftRequestReturn> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
