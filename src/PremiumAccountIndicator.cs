/*
 * Shows the account type and remaining premium time in two labels, and colours them differently
 * for premium and standard accounts. Three triggers refresh the text: the premium timer's
 * time-changed callback, the localization callback, and a repeating task that updates once after
 * one second and then every 29 seconds. All three end in UpdateUI, which reads the injected timer
 * again each time instead of caching anything. Listeners added in Start are removed in OnDestroy,
 * and a flag lets the task end itself after the component is destroyed.
 */
#region Imports

using System.Collections;
using System.Globalization;
using System.Text;
using Svelto.Tasks.Enumerators;
using UnityEngine;

#endregion Imports

internal sealed class PremiumAccountIndicator : MonoBehaviour
{
	#region Global Variables

	public UILabel  accountType;
	public UILabel  accountTime;
	public Color    premmiumTitleColor;
	public Color    premmiumTimeColor;
	public Color    standartTitleColor;
	public Color    standartTimeColor;

	#endregion Global Variables

	#region Fields and Properties

	[Svelto.IoC.Inject]
	internal PremiumTimer premiumMembership { private get; set; }

	[Svelto.IoC.Inject]
	internal LocalizationListener localiseWrapper { private get; set; }
	#endregion Fields and Properties

	#region Local Variables

	private Animation _animation;
	private StringBuilder _timeLeftSB = new StringBuilder();
	/// <summary>
	/// Set in OnDestroy and checked by UpdateTimer after each wait, so the task stops instead of
	/// writing to labels that have been destroyed.
	/// </summary>
	private bool _destroyed;

	#endregion Local Variables

	#region MonoBehaviour

	private void Start()
	{
		accountTime.text = string.Empty;

		premiumMembership.AddTimeChangedListener(ForceUpdate);
		localiseWrapper.localizeCallback += UpdateUI;
		TaskRunner.Instance.Run(UpdateTimer);
	}

	private void OnDestroy()
	{
		premiumMembership.RemoveTimeChangedListener(ForceUpdate);
		localiseWrapper.localizeCallback -= UpdateUI;
		_destroyed = true;
	}

	#endregion MonoBehaviour

	#region Callbacks

	/// <summary>
	/// Matches the timer listener's signature. The passed time span is ignored because UpdateUI
	/// reads the remaining time from the timer directly.
	/// </summary>
	private void ForceUpdate(System.TimeSpan obj)
	{
		UpdateUI();
	}

	#endregion Callbacks

	#region Update

	private IEnumerator UpdateTimer()
	{
		yield return new WaitForSecondsEnumerator(1.0f);
		if (_destroyed) yield break;
		UpdateUI();

		while (true)
		{
			yield return new WaitForSecondsEnumerator(29f);
			if (_destroyed) yield break;
			UpdateUI();
		}
	}

	private void UpdateUI()
	{
		if (premiumMembership.IsPremium())
		{
			accountType.color = premmiumTitleColor;
			accountTime.color = premmiumTimeColor;
			accountType.text = StringTableBase<StringTable>.Instance.GetString(Constants.PremiumMembership);

			if (premiumMembership.HasLifetime())
			{
				accountTime.text = StringTableBase<StringTable>.Instance.GetString(Constants.PremiumLifeTimeEnjoy);
			}
			else
			{
				System.TimeSpan timeLeft = premiumMembership.GetRemainingTime();
				// Clears the reused builder so each update starts from empty text.
				_timeLeftSB.Length = 0;

				// Whole days are rounded up, so 1.2 days shows as 2. Under a day, whole hours are
				// shown, and under an hour, whole minutes. The "#,#" format groups thousands, so
				// 1500 shows as "1,500".
				if (timeLeft.TotalDays >= 1.0)
				{
					_timeLeftSB.AppendFormat(Constants.TimeMeasurementFormat,
					                                             System.Math.Ceiling(timeLeft.TotalDays).ToString("#,#", CultureInfo.InvariantCulture),
					                                             StringTableBase<StringTable>.Instance.GetString(Constants.Days));
				}
				else if (timeLeft.Hours >= 1)
				{
					_timeLeftSB.AppendFormat(Constants.TimeMeasurementFormat,
					                                             timeLeft.Hours.ToString("#,#", CultureInfo.InvariantCulture),
					                                             StringTableBase<StringTable>.Instance.GetString(Constants.Hours));
				}
				else
				{
					// With less than one minute left, Minutes is 0, and "#,#" formats zero as an
					// empty string, so no number appears.
					_timeLeftSB.AppendFormat(Constants.TimeMeasurementFormat,
					                                             timeLeft.Minutes.ToString("#,#", CultureInfo.InvariantCulture),
					                                             StringTableBase<StringTable>.Instance.GetString(Constants.Minutes));
				}

				accountTime.text = _timeLeftSB.ToString();
			}
		}
		else
		{
			accountType.color = standartTitleColor;
			accountTime.color = standartTimeColor;
			accountType.text = StringTableBase<StringTable>.Instance.GetString(Constants.StandardAccount);
			// Fills the GetPremium format with the localized word for days.
			accountTime.text = string.Format(Constants.GetPremium, StringTableBase<StringTable>.Instance.GetString(Constants.Days));
		}
	}

	#endregion Update
}
