using System;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// Button signals from child objects come out through onClick. The presenter is handed this
	/// view once injection completes.
	/// </summary>
	class ReviewRequestView : MonoBehaviour, IInitialize, IChainListener
	{
		[Inject]
		internal ReviewRequestPresenter controller { get; set; }

		public event Action<ButtonType> onClick;

		public void Show()
		{
			enabled = true;
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			enabled = false;
			gameObject.SetActive(false);
		}

		public bool IsActive()
		{
			// activeSelf ignores parent objects, so this reports what Show and Hide last set, not
			// whether the view is visible.
			return gameObject.activeSelf;
		}

		#region Implementation of IInitialize

		/// <summary>
		/// Called when all dependencies requested in IoC have been injected. All initialised global references, 
		/// starting engines etc of a class should be done in this method.
		/// </summary>
		public void OnDependenciesInjected()
		{
			controller.SetView(this);
		}

		#region Implementation of IChainListener

		/// <summary>
		/// Handles all signals from children in the object hierarchy.
		/// </summary>
		/// <param name="data">Data of the signal.</param>
		public void Listen(object data)
		{
			// Signals that are not a ButtonType are ignored. With no subscriber, a click is
			// dropped.
			if (data is ButtonType)
			{
				var action = (ButtonType) data;

				if (onClick != null)
					onClick(action);
			}
		}

		#endregion

		#endregion
	}
}
