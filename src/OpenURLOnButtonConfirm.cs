/*
 * Opens url through Application.OpenURL when a Confirm button event reaches this chain listener;
 * other events, and an empty url, do nothing.
 */
using UnityEngine;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.DataStructures;
using Svelto.Emcil;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.SignalChain;

internal sealed class OpenURLOnButtonConfirm : MonoBehaviour, IChainListener
{
	public string url = string.Empty;

	public void Listen(object aValue)
	{
		if (aValue is ButtonType)
	    	{
			ButtonType btnType = (ButtonType)aValue;

			if (btnType == ButtonType.Confirm && url != string.Empty)
			{
				Application.OpenURL(url);
			}
	    } 	
	}
}
