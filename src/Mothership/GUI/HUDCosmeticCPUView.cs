/*
 * Shows a CPU value and its maximum as "value/max" in a label; once dependencies are injected, the
 * view registers itself with the injected CpuRatingPresenter through BindView.
 */
using System.Text;
using System.Globalization;
using UnityEngine;
using Svelto.IoC;

namespace Mothership.GUI
{
	internal class HUDCosmeticCPUView : MonoBehaviour, IInitialize
	{
	    #region Public fields ################################################
	    public UILabel _valueLabel;
		/// <summary>
		/// Reused on every SetValue call so no new builder is allocated per update.
		/// </summary>
		private readonly StringBuilder _stringBuilder = new StringBuilder();

	#pragma warning disable 01234
		[Inject]
		private CpuRatingPresenter _presenter { get; set; }
	#pragma warning restore 01234

	    #endregion

		#region Public methods ###############################################
		public void SetValue(uint value, uint maxValue)
		{
			// Clears the reused builder before the new text is built.
			_stringBuilder.Length = 0;
			// A uint has no fraction, so "0.#" prints plain integer digits; for example, 45 and
			// 100 give "45/100".
			_stringBuilder.Append(value.ToString("0.#", CultureInfo.InvariantCulture));
			_stringBuilder.Append("/");
			_stringBuilder.Append(maxValue.ToString("0.#", CultureInfo.InvariantCulture));
			_valueLabel.text = _stringBuilder.ToString();
		}
		#endregion

		#region IInitialize ##################################################
		public void OnDependenciesInjected()
		{
			_presenter.BindView(this);
		}
		#endregion
	}
}
