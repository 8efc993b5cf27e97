/*
 * Sends an empty garage-slot request and parses the reply into PendingRequestData, rewriting
 * shared GlobalState as it goes. Key 43 becomes the selected slot and the only element of
 * GlobalState.ItemIds, key 58 becomes the ordered id list mirrored into PendingIds, and key 44
 * maps each item id to a hashtable. Each hashtable yields an ItemData2 for the result and a
 * ControlSettingsHolder stored in GlobalState.EntityById. isDone turns true once a parse
 * completes.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal class InventorySyncRequest : ServiceRequestBase9<PendingRequestData>, ItemLoadRequest, ITask, IServiceRequest, IAnswerOnComplete<PendingRequestData>, IAbstractTask
{
	public InventorySyncRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458808236), 3)
	{
	}

	/// <summary>
	/// False until ParseResponse reaches its end; a parse that throws part-way leaves it false.
	/// </summary>
	public bool isDone
	{
		get
		{
			return this._isDone;
		}
	}

	private void SetDone(bool done)
	{
		this._isDone = done;
	}

	public virtual bool IsRepeatable()
	{
		return false;
	}

	protected override byte GetOperationCode()
	{
		return (byte)Services.Web.Photon.WebServicesOperationCode.GetGarageSlotsRequest;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest result = new OperationRequest();
		result.Parameters = new Dictionary<byte, object>();
		result.OperationCode = GetOperationCode();
		return result;
	}

	protected override PendingRequestData ParseResponse(OperationResponse response)
	{
		PendingRequestData result = new PendingRequestData();
		FasterList<ItemData2> items = new FasterList<ItemData2>();
		FasterList<int> itemsID = new FasterList<int>();
		// Keys 44 and 43 are read before any GlobalState write, so an entry of the wrong type here
		// throws with shared state untouched. A failure from key 58 onward leaves ItemIds replaced
		// and PendingIds cleared.
		Dictionary<int, Hashtable> intialInfos = (Dictionary<int, Hashtable>)response.Parameters[44];
		int equipmentCount = System.Convert.ToInt32(response.Parameters[43]);
		// For a count of 5, ItemIds becomes {5} and selectedSlotId is 5.
		GlobalState.ItemIds = new uint[]
		{
			(uint)equipmentCount,
		};
		result.selectedSlotId = (uint)equipmentCount;
		// PendingIds is emptied and refilled in response order, so it holds the same ids as
		// result.orderedIds.
		GlobalState.PendingIds.FastClear();
		object[] equpiedItemsIds = (object[])response.Parameters[58];
		for (int i = 0; i < equpiedItemsIds.Length; i++)
		{
			itemsID.Add(System.Convert.ToInt32(equpiedItemsIds[i]));
		}
		result.orderedIds = itemsID;
		GlobalState.PendingIds.AddRange(itemsID);
		// Every parse rebuilds EntityById from scratch, so ids absent from this response drop out
		// of it.
		GlobalState.EntityById.Clear();
		foreach (KeyValuePair<int, Hashtable> intialInfo in intialInfos)
		{
			Hashtable info = intialInfo.Value;
			int itemId = intialInfo.Key;
			ItemData2 itemInfo = new ItemData2((uint)itemId);
			itemInfo.Name = (string)info[StringLookup.Lookup(1458747110)];
			itemInfo.Count = System.Convert.ToUInt32(info[StringLookup.Lookup(1458808214)]);
			itemInfo.Level = (uint)System.Convert.ToInt32(info[StringLookup.Lookup(1458808312)]);
			// IsOwned needs a level above zero and the looked-up flag false.
			itemInfo.IsOwned = (itemInfo.Level > 0U && !System.Convert.ToBoolean(info[StringLookup.Lookup(1458808308)]));
			Dictionary<string, int> itemResourceCost = (Dictionary<string, int>)info[StringLookup.Lookup(1458808293)];
			Dictionary<uint, uint> costs = new Dictionary<uint, uint>();
			foreach (KeyValuePair<string, int> cost in itemResourceCost)
			{
				// Resource keys are parsed as hexadecimal: "ff" gives 255, and "0a" and "A" both
				// land on 10, with the later one winning. A non-hex key throws FormatException.
				costs[System.Convert.ToUInt32(cost.Key, 16)] = (uint)cost.Value;
			}
			itemInfo.Bonuses = costs;
			int[] itemCategoriesint = (int[])info[StringLookup.Lookup(1458808277)];
			itemInfo.Categories = new FasterList<ItemCategory>();
			for (int k = 0; k < itemCategoriesint.Length; k++)
			{
				int itemType = itemCategoriesint[k];
				int convertedEnum = 0;
				ItemKeys.ExtractCategory(itemType, out convertedEnum);
				// Unknown codes come back as 0; they are logged but still added as category 0.
				if (convertedEnum == 0)
				{
					Utility.Console.LogError(StringLookup.Lookup(1458808124) + itemType);
				}
				itemInfo.Categories.Add((ItemCategory)convertedEnum);
			}
			// Read as 64-bit and then narrowed; in an unchecked context only the low 32 bits
			// survive.
			uint defaultSlotHash = (uint)System.Convert.ToInt64(info[StringLookup.Lookup(1458808103)]);
			uint defaultSlotIndex = (uint)System.Convert.ToInt64(info[StringLookup.Lookup(1458808087)]);
			itemInfo.SlotId = new UniqueSlotIdentifier(defaultSlotHash, defaultSlotIndex);
			itemInfo.Cost = System.Convert.ToUInt32(info[StringLookup.Lookup(1458808071)]);
			itemInfo.MinLevel = System.Convert.ToUInt32(info[StringLookup.Lookup(1458808172)]);
			itemInfo.MaxLevel = System.Convert.ToUInt32(info[StringLookup.Lookup(1458808144)]);
			itemInfo.IsEnabled = false;
			if (info.ContainsKey(StringLookup.Lookup(1458807993)))
			{
				itemInfo.IsEnabled = System.Convert.ToBoolean(info[StringLookup.Lookup(1458807993)]);
			}
			int controlType = System.Convert.ToInt32(info[StringLookup.Lookup(1458753348)]);
			bool[] exceptionParams = (bool[])info[StringLookup.Lookup(1458807981)];
			itemInfo.Controls = new ControlSettings(controlType, exceptionParams);
			int equipableType = System.Convert.ToInt32(info[StringLookup.Lookup(1458761403)]);
			// Priority carries the equipable type and IsVisible carries the activate-on-create
			// flag; both are copied back into the holder below under their own names.
			itemInfo.Priority = equipableType;
			bool activateOnCreate = System.Convert.ToBoolean(info[StringLookup.Lookup(1458807952)]);
			itemInfo.IsVisible = activateOnCreate;
			items.Add(itemInfo);
			// An existing holder for this id is reused, every listed field is overwritten, and the
			// holder is stored back.
			ControlSettingsHolder itemCategoriesEnum = new ControlSettingsHolder();
			if (GlobalState.EntityById.ContainsKey(itemInfo.Id))
			{
				itemCategoriesEnum = GlobalState.EntityById[itemInfo.Id];
			}
			itemCategoriesEnum.name = itemInfo.Name;
			itemCategoriesEnum.category = itemInfo.Categories;
			itemCategoriesEnum.slot = itemInfo.SlotId;
			itemCategoriesEnum.controlSettings = itemInfo.Controls;
			itemCategoriesEnum.level = itemInfo.Level;
			itemCategoriesEnum.minLevel = itemInfo.MinLevel;
			itemCategoriesEnum.maxLevel = itemInfo.MaxLevel;
			itemCategoriesEnum.activateOnCreate = itemInfo.IsVisible;
			itemCategoriesEnum.equipableType = itemInfo.Priority;
			itemCategoriesEnum.spawnOnLocalPlayer = itemInfo.IsEnabled;
			GlobalState.EntityById[itemInfo.Id] = itemCategoriesEnum;
		}
		result.targets = items;
		SetDone(true);
		return result;
	}

	/// <summary>
	/// Produces lowercase hex padded to eight digits: 255 gives "000000ff". Widening through ulong
	/// keeps values above int.MaxValue positive.
	/// </summary>
	public static string FormatHex(uint hash)
	{
		return System.Convert.ToString((long)((ulong)hash), 16).PadLeft(8, '0');
	}

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool _isDone;
}
