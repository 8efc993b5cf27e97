using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
	class BundleAwardDialog : MonoBehaviour, IInitialize
    {

		[Inject]
		public BundleAwardScreen Controller { get; set; }

		public UIButton Submit;
		public UILabel Bundles;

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

		public void OnDependenciesInjected()
		{
			// Runs only after injection, so Controller is already set when BindDialog receives this
			// dialog.
			Controller.BindDialog(this);
		}
	}
}
