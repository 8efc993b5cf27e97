/*
 * Requests operation 62 and converts the reply's reward tables into a ConfigAnswer holding a
 * currency cap, LayoutMetrics per category and size, and tuning objects per category. The explicit
 * ConfigRequest.Complete calls ClearCachedResponse on the base. isDone becomes true only after a
 * reply has been fully parsed.
 */
using ExitGames.Client.Photon;
using Services.Web.Photon;
using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class ItemCatalogRequest : CachedOperation<ConfigAnswer>, ConfigRequest, ITask, IServiceRequest, IAnswerOnComplete<ConfigAnswer>, IAbstractTask
{
	private bool done;

	public ItemCatalogRequest() : base("WebServicesRequest", "QuerySeasonRewardTable", 3)
	{
	}

	protected override byte GetOperationCode()
	{
		return 62;
	}

	public bool isDone
	{
		get
		{
			return this.done;
		}
	}

	private void SetDone(bool value)
	{
		this.done = value;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new Dictionary<byte, object>()
		};
	}

	protected override ConfigAnswer ParseResponse(OperationResponse response)
	{
		// Parameter 1 must hold both the SeasonRewardTableComponent and SeasonRewardForTierTable
		// tables, or the lookups throw.
		Dictionary<string, Hashtable> dictionary = (Dictionary<string, Hashtable>)response.Parameters[(byte)1];
		Hashtable hashtable = dictionary["SeasonRewardTableComponent"];
		// The cap defaults to 1 when the server omits CurrencyCap.
		float num = 1f;
		if (hashtable.ContainsKey("CurrencyCap"))
		{
			num = (float)Convert.ToDouble(hashtable["CurrencyCap"]);
		}
		Dictionary<int, LayoutMetrics> dictionary2 = new Dictionary<int, LayoutMetrics>();
		Dictionary<ItemCategory, TuningBase> dictionary3 = new Dictionary<ItemCategory, TuningBase>();
		Hashtable hashtable2 = dictionary["SeasonRewardForTierTable"];
		foreach (System.Collections.DictionaryEntry dictionaryEntry in hashtable2)
		{
			// Each key must be an ItemCategory name; Enum.Parse throws for any other key, which
			// aborts the whole parse.
			ItemCategory category = (ItemCategory)Enum.Parse(typeof(ItemCategory), (string)dictionaryEntry.Key);
			Dictionary<string, object> dictionary4 = (Dictionary<string, object>)dictionaryEntry.Value;
			float currencyReward = 0f;
			if (dictionary4.ContainsKey("CreditReward"))
			{
				currencyReward = (float)Convert.ToDouble(dictionary4["CreditReward"]);
			}
			float xpReward = 0f;
			if (dictionary4.ContainsKey("XpReward"))
			{
				xpReward = (float)Convert.ToDouble(dictionary4["XpReward"]);
			}
			// Category defaults when a key is absent: no currency or xp reward, a minimum quantity
			// of 1 and a DupeReward value of 1.
			int minQuantity = 1;
			if (dictionary4.ContainsKey("MinQuantity"))
			{
				minQuantity = Convert.ToInt32(dictionary4["MinQuantity"]);
			}
			float dupeChance = 1f;
			if (dictionary4.ContainsKey("DupeReward"))
			{
				dupeChance = (float)Convert.ToDouble(dictionary4["DupeReward"]);
			}
			foreach (KeyValuePair<string, object> keyValuePair in dictionary4)
			{
				// Only keys that name an ItemSize are size entries; other keys such as
				// CreditReward or MinQuantity are skipped here.
				if (Enum.IsDefined(typeof(ItemSize), keyValuePair.Key))
				{
					ItemSize size = (ItemSize)Enum.Parse(typeof(ItemSize), keyValuePair.Key);
					Dictionary<string, object> dictionary5 = (Dictionary<string, object>)keyValuePair.Value;
					// Minimum rewards exist only at size level and default to 0.
					float minCurrencyReward = 0f;
					if (dictionary5.ContainsKey("MinCreditReward"))
					{
						minCurrencyReward = (float)Convert.ToDouble(dictionary5["MinCreditReward"]);
					}
					float minXpReward = 0f;
					if (dictionary5.ContainsKey("MinXpReward"))
					{
						minXpReward = (float)Convert.ToDouble(dictionary5["MinXpReward"]);
					}
					// A size-level reward overrides the category value for that size only.
					float sizeCurrencyReward = currencyReward;
					float sizeXpReward = xpReward;
					if (dictionary5.ContainsKey("CreditReward"))
					{
						sizeCurrencyReward = (float)Convert.ToDouble(dictionary5["CreditReward"]);
					}
					if (dictionary5.ContainsKey("XpReward"))
					{
						sizeXpReward = (float)Convert.ToDouble(dictionary5["XpReward"]);
					}
					LayoutMetrics value = new LayoutMetrics(sizeCurrencyReward, sizeXpReward, minCurrencyReward, minXpReward, minQuantity, dupeChance);
					// Example: a category with CreditReward 100 and a size entry holding only
					// MinCreditReward 10 gives metrics with reward 100 and minimum 10 under that
					// category and size's item key.
					dictionary2.Add((int)ItemKeys.ToItemKey(category, size), value);
				}
			}
			// The whole category table is passed on; only HoverBlade yields a tuning object, so
			// other categories add none.
			TuningBase tuning = this.CreateTuning(category, dictionary4);
			if (tuning != null)
			{
				dictionary3.Add(category, tuning);
			}
		}
		this.SetDone(true);
		return new ConfigAnswer(num, dictionary2, dictionary3);
	}

	private TuningBase CreateTuning(ItemCategory category, Dictionary<string, object> data)
	{
		if (category == ItemCategory.HoverBlade)
		{
			return new TuningConfig(data);
		}
		return null;
	}

	void ConfigRequest.Complete()
	{
		this.ClearCachedResponse();
	}
}
