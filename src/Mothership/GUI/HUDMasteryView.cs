/*
 * Writes an integer mastery value into a label and, once dependencies are injected, passes itself
 * to the injected MasteryHudBinder through SetMasteryView.
 */
using UnityEngine;
using Svelto.IoC;

namespace Mothership.GUI
{
	internal class HUDMasteryView : MonoBehaviour, IInitialize
	{
		[SerializeField]
		private UILabel _valueLabel;

	#pragma warning disable 01234
		[Inject]
		private MasteryHudBinder _presenter { get; set; }
	#pragma warning restore 01234

		#region Public methods ###############################################
		public void SetValue(int value)
		{
			// Unlike the other HUD views, plain ToString formats with the current culture rather
			// than the invariant one.
			_valueLabel.text = value.ToString();
		}
		#endregion

		#region IInitialize ##################################################

		public void OnDependenciesInjected()
		{
			_presenter.SetMasteryView(this);
		}
		#endregion
	}
}
