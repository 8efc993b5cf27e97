using Svelto.IoC;
using UnityEngine;
using Svelto.SignalChain;

namespace Mothership
{
	internal sealed class BuyItemButton : MonoBehaviour, IChainListener
	{
		[Inject] internal EditingInputHandler buyItemsController { set; get; }

		public GuiScreens buttonLocation = GuiScreens.Undefined;

		/// <summary>
		/// The method where all of our chain-method updates will come through. We can alter the behavior
		/// of this MonoBehaviour based on what is broadcasted to use on the signal chain.
		/// </summary>
		/// <param name="message"> The parameter broadcasted out to us.</param>
		void IChainListener.Listen(object message)
		{
			if (message is ButtonType)
			{
				// Other ButtonType values do nothing, and messages of any other type are skipped
				// by the check above.
				switch ((ButtonType)System.Convert.ToInt32(message))
				{
					case ButtonType.PurchaseCrate:
						// The looked-up string is the only thing that tells the two dialogs apart.
						buyItemsController.ShowPurchasePrompt(StringLookup.Lookup(1458704923));
						break;

					case ButtonType.PurchasePremium:
						buyItemsController.ShowPurchasePrompt(StringLookup.Lookup(1458704897));
						break;
				}
			}
		}
	}
}
