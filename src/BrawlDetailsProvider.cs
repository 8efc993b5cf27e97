/*
 * Loads the current brawl's parameters, a bool check keyed by brawl number, and up to three
 * textures through service requests, then serves them to observers as typed fields. WaitForService
 * runs these in order: brawl request, check request, SetBrawl, image loads, then RaiseChanged, so
 * observers hear of a load only after its textures are cached. GetData picks a getter by the
 * requested type. Before a load, most getters return a fallback such as the placeholder texture,
 * zero or a fixed text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Services;
using Services.Web.Photon;
using Svelto.ServiceLayer;
using UnityEngine;
using Console = Utility.Console;

internal sealed class BrawlDetailsProvider : ObservableDataSource
{
	/// <summary>
	/// Returned for image fields when details are not loaded or an image failed; it stays null
	/// until SetPlaceholderImage is called.
	/// </summary>
	private Texture2D placeholderImage;

	/// <summary>
	/// Result of the bool check request made in WaitForService, exposed as FIRST_VICTORY_BONUS.
	/// </summary>
	private bool firstVictoryBonus;

	private BrawlClientParameters brawlParameters;

	private BrawlClientDetailsParameters brawlDetails;

	private IServiceRequestFactory serviceFactory;

	private bool refreshRequested;

	/// <summary>
	/// Textures by image name; a failed load stores null under its name, which GetTexture treats
	/// like a missing entry.
	/// </summary>
	private Dictionary<string, Texture2D> images = new Dictionary<string, Texture2D>();

	public BrawlDetailsProvider(IServiceRequestFactory factory)
	{
		this.serviceFactory = factory;
	}

	public override int GetCount(int index)
	{
		// Only list 0 has data, and it has one entry once a brawl has been stored.
		if (index == 0)
		{
			return (this.brawlParameters != null) ? 1 : 0;
		}
		return 0;
	}

	public override T GetData<T>(int fieldId, int index)
	{
		BrawlField field = (BrawlField)fieldId;
		if (typeof(T) == typeof(Texture2D))
		{
			return (T)((object)Convert.ChangeType(this.GetTexture(field), typeof(Texture2D)));
		}
		if (typeof(T) == typeof(string))
		{
			return (T)((object)Convert.ChangeType(this.GetString(field), typeof(T)));
		}
		if (typeof(T) == typeof(bool))
		{
			// Bool fields read brawlParameters directly, so IS_LOCKED needs a loaded brawl; other
			// bool fields drop through to the error log below.
			if (field == BrawlField.IS_LOCKED)
			{
				return (T)((object)Convert.ChangeType(this.brawlParameters.IsLocked, typeof(T)));
			}
			if (field == BrawlField.FIRST_VICTORY_BONUS)
			{
				return (T)((object)Convert.ChangeType(this.firstVictoryBonus, typeof(T)));
			}
		}
		else
		{
			if (typeof(T) == typeof(int))
			{
				return (T)((object)Convert.ChangeType(this.GetInt(field), typeof(T)));
			}
			if (typeof(T) == typeof(float))
			{
				return (T)((object)Convert.ChangeType(this.GetFloat(field), typeof(T)));
			}
			if (typeof(T) == typeof(GameModeType))
			{
				if (field == BrawlField.GAME_MODE && this.brawlDetails != null)
				{
					return (T)((object)Convert.ChangeType(this.brawlDetails.GameMode, typeof(T)));
				}
			}
		}
		// Reached by any type and field pair not handled above, for example a bool request for
		// TITLE; callers then get default(T), which is null, false or zero.
		Console.LogError("CSStatsScreenBrawlLockedStatsMonobehaviour: unable to find data for " + field + " of type " + typeof(T));
		return default(T);
	}

	private string GetString(BrawlField field)
	{
		if (this.brawlDetails == null)
		{
			return "Brawl details not loaded";
		}
		switch (field)
		{
		case BrawlField.TITLE:
			return Localization.Get(this.brawlDetails.BrawlNameString, true);
		case BrawlField.DESCRIPTION:
			return Localization.Get(this.brawlDetails.BrawlNameDesc, true);
		case BrawlField.RULES:
			return this.BuildRules();
		case BrawlField.BONUS_CRATE_QUANTITY_STRING:
		{
			string text = Localization.Get("BrawlsScreen.bonusCratesAwardedString", true);
			// Templates without a {0} placeholder are returned as they are instead of being
			// formatted.
			if (text.Contains("{0}"))
			{
				return string.Format(text, this.brawlDetails.BonusExtraCratesForFirstPlay.ToString());
			}
			return text;
		}
		case BrawlField.BONUS_SEASON_XP_MULTIPLIER_STRING:
		{
			string text = Localization.Get("BrawlsScreen.bonusXpMultiplierString", true);
			if (text.Contains("{0}"))
			{
				// The format keeps up to three decimals and drops trailing zeros, so 1.5 gives
				// "1.5" and 2 gives "2".
				return string.Format(text, this.brawlDetails.XpMultiplierForFirstPlay.ToString("0.###"));
			}
			return text;
		}
		case BrawlField.GAME_MODE:
			return this.brawlDetails.GameMode.ToString();
		default:
			Console.LogError("CSStatsScreenBrawlLockedStatsMonobehaviour: no string data for " + field + "(set up inspector references?)");
			return null;
		}
	}

	private string BuildRules()
	{
		StringBuilder stringBuilder = new StringBuilder();
		// RuleParameters needs an entry for every index of RuleStrings. Each rule becomes the
		// prefix, the formatted rule and a newline, so two rules yield two lines.
		for (int i = 0; i < this.brawlDetails.RuleStrings.Length; i++)
		{
			stringBuilder.Append("\x02");
			string value = BrawlDetailsProvider.FormatRule(this.brawlDetails.RuleStrings[i], this.brawlDetails.RuleParameters[i]);
			stringBuilder.Append(value);
			stringBuilder.Append('\n');
		}
		return stringBuilder.ToString();
	}

	private static string FormatRule(string ruleKey, string[] parameters)
	{
		string text = Localization.Get(ruleKey, true);
		if (parameters.Length > 0)
		{
			object[] array = new object[parameters.Length];
			for (int i = 0; i < array.Length; i++)
			{
				string text2 = parameters[i];
				double num = 0.0;
				// Numeric parameters such as "3" or "0.5" are kept as written; any other text is
				// treated as a localization key and replaced by its translation.
				if (!double.TryParse(text2, out num))
				{
					text2 = Localization.Get(text2, true);
				}
				array[i] = text2;
			}
			text = string.Format(text, array);
		}
		return text;
	}

	private Texture2D GetTexture(BrawlField field)
	{
		if (this.brawlDetails == null)
		{
			return this.placeholderImage;
		}
		if (field == BrawlField.DETAILS_IMAGE)
		{
			if (this.images.ContainsKey(this.brawlDetails.BrawlDetailsImageName) && this.images[this.brawlDetails.BrawlDetailsImageName] != null)
			{
				return this.images[this.brawlDetails.BrawlDetailsImageName];
			}
			return this.placeholderImage;
		}
		else if (field == BrawlField.DETAILS_IMAGE_OFF)
		{
			if (this.images.ContainsKey(this.brawlDetails.BrawlDetailsImageOffName) && this.images[this.brawlDetails.BrawlDetailsImageOffName] != null)
			{
				return this.images[this.brawlDetails.BrawlDetailsImageOffName];
			}
			return this.placeholderImage;
		}
		else
		{
			// Fields other than the three image fields return null rather than the placeholder.
			if (field != BrawlField.DETAILS_TOP_IMAGE)
			{
				return null;
			}
			if (this.images.ContainsKey(this.brawlDetails.BrawlDetailsTopImageName) && this.images[this.brawlDetails.BrawlDetailsTopImageName] != null)
			{
				return this.images[this.brawlDetails.BrawlDetailsTopImageName];
			}
			return this.placeholderImage;
		}
	}

	private int GetInt(BrawlField field)
	{
		if (this.brawlDetails == null)
		{
			return 0;
		}
		if (BrawlField.BONUS_CRATE_QUANTITY == field)
		{
			return this.brawlDetails.BonusExtraCratesForFirstPlay;
		}
		Console.LogError("CSStatsScreenBrawlLockedStatsMonobehaviour: no int data for " + field + "(set up inspector references?)");
		return 0;
	}

	private float GetFloat(BrawlField field)
	{
		if (this.brawlDetails == null)
		{
			return 0f;
		}
		if (BrawlField.BONUS_SEASON_XP_MULTIPLIER == field)
		{
			return this.brawlDetails.XpMultiplierForFirstPlay;
		}
		Console.LogError("CSStatsScreenBrawlLockedStatsMonobehaviour: no float data for " + field + "(set up inspector references?)");
		return 0f;
	}

	public void RequestRefresh()
	{
		this.refreshRequested = true;
	}

	public override void WaitForService(Action onEmpty, Action<ServiceBehaviour> onBehaviour)
	{
		TaskRunner.Instance.Run(this.LoadDetailsRoutine(onEmpty, onBehaviour));
	}

	public IEnumerator LoadDetailsRoutine(Action onEmpty, Action<ServiceBehaviour> onBehaviour)
	{
		// After the nested routine ends, its last yielded value picks the callback: null, which a
		// full success ends with, calls onEmpty, and a failure behaviour calls onBehaviour.
		IEnumerator e = this.WaitForService();
		yield return e;
		object obj = e.Current;
		if (obj == null)
		{
			onEmpty();
		}
		else
		{
			onBehaviour(obj as ServiceBehaviour);
		}
		yield break;
	}

	public override IEnumerator WaitForService()
	{
		BrawlParametersRequest detailsRequest = this.serviceFactory.Create<BrawlParametersRequest>();
		// A pending refresh calls Complete on the new request before it runs and clears the flag,
		// so one RequestRefresh affects only the next load.
		if (this.refreshRequested)
		{
			detailsRequest.Complete();
			this.refreshRequested = false;
		}
		TaskService<GetBrawlRequestResult> getBrawl = new TaskService<GetBrawlRequestResult>(detailsRequest);
		yield return getBrawl;
		if (!getBrawl.succeeded)
		{
			// Yielding the failure behaviour as the last value is what LoadDetailsRoutine hands to
			// onBehaviour.
			yield return getBrawl.behaviour;
		}
		else
		{
			GetBrawlRequestResult brawlResult = getBrawl.result;
			// The second request is keyed by the brawl number from the first reply, so it can only
			// run after that reply arrives; its bool result becomes firstVictoryBonus.
			IRequestFinisher checkService = this.serviceFactory.Create<IRequestFinisher>();
			checkService.__n8030955b610e81817b017aa5();
			((IServiceRequest<int>)checkService).Inject(brawlResult.BrawlParameters.BrawlNumber);
			TaskService<bool> checkNews = new TaskService<bool>(checkService);
			yield return checkNews;
			if (!checkNews.succeeded)
			{
				yield return checkNews.behaviour;
			}
			else
			{
				bool exists = checkNews.result;
				this.SetBrawl(brawlResult, exists);
				if (this.brawlDetails != null)
				{
					// Images load one after another; a failed one is logged and stored as null
					// instead of stopping the chain.
					yield return this.LoadImage(this.brawlDetails.BrawlDetailsImageName);
					yield return this.LoadImage(this.brawlDetails.BrawlDetailsImageOffName);
					yield return this.LoadImage(this.brawlDetails.BrawlDetailsTopImageName);
				}
				// Observers are notified only after every image has been attempted, so a view
				// reading textures then finds them cached.
				this.RaiseChanged();
				yield return null;
			}
		}
		yield break;
	}

	private IEnumerator LoadImage(string imageName)
	{
		ITextureLoadRequest imageRequest = this.serviceFactory.Create<ITextureLoadRequest>();
		((IServiceRequest<string>)imageRequest).Inject(imageName);
		TaskService<Texture2D> load = new TaskService<Texture2D>(imageRequest);
		yield return load;
		if (load.succeeded)
		{
			this.images[imageName] = load.result;
		}
		else
		{
			this.images[imageName] = null;
			Console.Log("bbbbbb We failed!");
			Logger.srx("wCSStatsScreenBrawlLockedStatsMonobehaviour", "wasn't able to retrieve detailsImageTexture - " + imageName + '\n', null, null);
		}
		yield break;
	}

	public void SetPlaceholderImage(Texture2D image)
	{
		this.placeholderImage = image;
	}

	private void SetBrawl(GetBrawlRequestResult result, bool firstVictory)
	{
		this.firstVictoryBonus = firstVictory;
		this.brawlParameters = result.BrawlParameters;
		this.brawlDetails = result.Details;
	}
}
