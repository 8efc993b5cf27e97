/*
 * Shows a mass value with at most one decimal, followed by the localized unit string, in a label,
 * and registers itself with the injected HudMassViewPresenter once injection completes.
 */
using System.Text;
using System.Globalization;
using UnityEngine;
using Svelto.IoC;

namespace Mothership.GUI
{
	internal class HUDMassView : MonoBehaviour, IInitialize
	{
		[SerializeField]
		private UILabel _valueLabel;
		private readonly StringBuilder _stringBuilder = new StringBuilder();

		[Inject]
		private HudMassViewPresenter _presenter { get; set; }

		#region Public methods ###############################################
		public void SetValue(float value)
		{
			_stringBuilder.Length = 0;
			// "0.#" keeps at most one decimal with an invariant dot; for example, 12.34 becomes
			// "12.3" and 5.0 becomes "5".
			_stringBuilder.Append(value.ToString("0.#", CultureInfo.InvariantCulture));
			_stringBuilder.Append(StringTableBase<StringTable>.Instance.GetString("KG_ITEM_UOM"));
			_valueLabel.text = _stringBuilder.ToString();
		}
		#endregion

		#region IInitialize ##################################################
		public void OnDependenciesInjected()
		{
			_presenter.BindMassView(this);
		}
		#endregion
	}
}
