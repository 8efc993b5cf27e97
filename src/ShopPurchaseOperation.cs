/*
 * Sends operation 81 with no parameters and turns the reply into a list of purchase records, one
 * for each entry of response parameter 88, where each key is a ShopItemType name. Premium entries
 * rebuild a remaining-time span and store it, with a for-life flag, in GlobalState.Network, which
 * also gets a deadline stamp. Crate entries record a crate type and count. Cube entries parse cube
 * IDs as hexadecimal and compare the new totals against the totals remembered in
 * GlobalState.IdRemap to work out how many cubes were awarded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ExitGames.Client.Photon;
using LobbyServiceLayer.Photon;
using Svelto.DataStructures;
using Hashtable = ExitGames.Client.Photon.Hashtable;

internal sealed class ShopPurchaseOperation : ServiceRequestBase9<FasterList<PurchaseRequestData>>, IPurchaseRequestOperation, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<FasterList<PurchaseRequestData>>
{
	public ShopPurchaseOperation() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458810488), 3) {}

	public bool GetPremiumActive()
	{
		return premiumActive;
	}

	private void SetPremiumActive(bool value)
	{
		premiumActive = value;
	}

	public float GetPremiumSecondsLeft()
	{
		return premiumSecondsLeft;
	}

	private void SetPremiumSecondsLeft(float value)
	{
		premiumSecondsLeft = value;
	}

	protected override byte GetOperationCode()
	{
		return 81;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}

	protected override FasterList<PurchaseRequestData> ParseResponse(OperationResponse operationResponse)
	{
		PurchaseRequestData purchaseRequestData;
		Hashtable itemData;
		FasterList<PurchaseRequestData> results = new FasterList<PurchaseRequestData>();
		// A missing parameter 88 makes the lookup throw, and a value of another type makes the
		// cast throw.
		Dictionary<string, Hashtable> purchases = (Dictionary<string, Hashtable>)operationResponse.Parameters[88];
		foreach (KeyValuePair<string, Hashtable> purchase in purchases)
		{
			// Enum.Parse throws on a key that is not a ShopItemType name. Parsed types without a
			// case below add no record to the results.
			ShopItemType shopItemType = (ShopItemType)Enum.Parse(typeof(ShopItemType), purchase.Key);
			purchaseRequestData = new PurchaseRequestData(shopItemType);
			switch (shopItemType)
			{
			case ShopItemType.Premium:
			case ShopItemType.PremiumForLife:
			{
				Utility.Console.Log(StringLookup.Lookup(1458810468));
				itemData = purchase.Value;
				// Bytes 8, 13, 14 and 15 give days, hours, minutes and seconds. For example, 1, 2,
				// 0 and 30 make 93630 seconds, which is positive, so Deadline becomes the current
				// UTC time.
				int days = Convert.ToInt32(itemData[(byte)8]);
				int hours = Convert.ToInt32(itemData[(byte)13]);
				int minutes = Convert.ToInt32(itemData[(byte)14]);
				int seconds = Convert.ToInt32(itemData[(byte)15]);
				bool hasPremiumForLife = Convert.ToBoolean(itemData[(byte)150]);
				GlobalState.Network.Descending = hasPremiumForLife;
				TimeSpan timeSpan = new TimeSpan(days, hours, minutes, seconds);
				GlobalState.Network.Duration = timeSpan;
				if (timeSpan.TotalSeconds > 0.0)
				{
					GlobalState.Network.Deadline = DateTime.UtcNow;
				}
				else
				{
					// A zero span resets Deadline to DateTime.MinValue, and so does any span that
					// is not positive.
					GlobalState.Network.Deadline = DateTime.MinValue;
				}
				purchaseRequestData.premiumPurchaseResponse = new PremiumPurchaseResponse(timeSpan, hasPremiumForLife);
				results.Add(purchaseRequestData);
				break;
			}
			case ShopItemType.Crate:
				Utility.Console.Log(StringLookup.Lookup(1458811325));
				itemData = purchase.Value;
				// Each entry overwrites the same two fields, so when there are several entries
				// only the last crate type and count remain in the record.
				foreach (DictionaryEntry dictionaryEntry in itemData)
				{
					purchaseRequestData.crateType = (string)dictionaryEntry.Key;
					purchaseRequestData.totalCrates = Convert.ToInt32(dictionaryEntry.Value);
					Utility.Console.Log(StringLookup.Lookup(1458811280) + purchaseRequestData.crateType + StringLookup.Lookup(1458811266) + purchaseRequestData.totalCrates);
				}
				results.Add(purchaseRequestData);
				break;
			case ShopItemType.Cube:
			{
				Utility.Console.Log(StringLookup.Lookup(1458811369));
				Hashtable cubeData = purchase.Value;
				// IdRemap is created the first time it is needed and then kept across responses,
				// so the totals it holds carry over from one purchase to the next.
				if (GlobalState.IdRemap == null)
				{
					GlobalState.IdRemap = new Dictionary<uint, uint>();
				}
				Dictionary<uint, uint> newCubeTotals = new Dictionary<uint, uint>();
				Dictionary<string, object> cubesAwarded = new Dictionary<string, object>();
				foreach (DictionaryEntry dictionaryEntry in cubeData)
				{
					// The key is read as base 16, so "1A" becomes 26, while cubesAwarded keeps the
					// original string key.
					uint cubeId = Convert.ToUInt32((string)dictionaryEntry.Key, 16);
					uint cubeTotal = Convert.ToUInt32(dictionaryEntry.Value);
					if (GlobalState.IdRemap.ContainsKey(cubeId))
					{
						// The award is the difference from the last remembered total. For example,
						// a previous total of 10 and a new total of 14 give 4; a cube seen for the
						// first time counts its whole total.
						cubesAwarded[(string)dictionaryEntry.Key] = cubeTotal - GlobalState.IdRemap[cubeId];
					}
					else
					{
						cubesAwarded[(string)dictionaryEntry.Key] = cubeTotal;
					}
					// Storing the new total means the next response is compared against this one.
					GlobalState.IdRemap[cubeId] = cubeTotal;
					newCubeTotals[cubeId] = cubeTotal;
				}
				purchaseRequestData.newCubeTotals = newCubeTotals;
				purchaseRequestData.cubesAwarded = cubesAwarded;
				results.Add(purchaseRequestData);
				break;
			}
			}
		}
		return results;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool premiumActive;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float premiumSecondsLeft;
}
