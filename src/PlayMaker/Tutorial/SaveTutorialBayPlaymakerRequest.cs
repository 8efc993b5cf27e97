using System;

namespace PlayMaker.Tutorial
{
	/// <summary>
	/// Asked by the tutorial to save the tutorial bay; it is answered once the save has loaded.
	/// </summary>
	public class SaveTutorialBayPlaymakerRequest : PlayMakerDataRequestBase<PlaymakerRequestEmptyInputParameters, SaveTutorialBayPlaymakerRequestReturn>
	{
		/// <summary>
		/// No input is needed, so null is passed as the parameters.
		/// </summary>
		public SaveTutorialBayPlaymakerRequest (Action<SaveTutorialBayPlaymakerRequestReturn> responseReceiver)
			: base (null, responseReceiver)
		{
		}
	}
}
