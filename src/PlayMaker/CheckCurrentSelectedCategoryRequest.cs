using System;

namespace PlayMaker
{
	/// <summary>
	/// Asks which cube category is selected in the inventory.
	/// </summary>
	public class CheckCurrentSelectedCategoryRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, CheckCurrentSelectedCategoryRequestReturn>
	{
		public CheckCurrentSelectedCategoryRequest (Action<CheckCurrentSelectedCategoryRequestReturn> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
