/*
 * Stores one list-entry payload (label, index and view) behind a generic pack and unpack
 * interface. Only the exact ListEntryPayload type is accepted: PackData ignores other types and
 * UnpackData returns default for them. Each constructor builds a payload and packs it.
 */
using Robocraft.GUI;
using System;

sealed class ListEntryData : IGenericComponentDataContainer
{
	public void PackData<T>(T dataToPack)
	{
		// The type test makes the ChangeType call an identity conversion for this struct.
		if (typeof(T) == typeof(ListEntryData.ListEntryPayload))
		{
			this.dataInner = (ListEntryData.ListEntryPayload)Convert.ChangeType(dataToPack, typeof(ListEntryData.ListEntryPayload));
		}
	}

	public T UnpackData<T>()
	{
		if (typeof(T) == typeof(ListEntryData.ListEntryPayload))
		{
			T result = (T)((object)Convert.ChangeType(this.dataInner, typeof(T)));
			return result;
		}
		// Requesting any other type yields default(T), not an exception.
		return default(T);
	}

	public ListEntryData(ListEntryData.ListEntryPayload arg)
	{
		this.PackData<ListEntryData.ListEntryPayload>(arg);
	}

	public ListEntryData(IGenericListEntryView view, int itemID, string buttonText)
	{
		ListEntryData.ListEntryPayload payload = default(ListEntryData.ListEntryPayload);
		payload.index = itemID;
		payload.view = view;
		payload.label = buttonText;
		this.PackData<ListEntryData.ListEntryPayload>(payload);
	}

	public ListEntryData(IGenericListEntryView v, string str)
	{
		ListEntryData.ListEntryPayload payload = default(ListEntryData.ListEntryPayload);
		// Entries built from a label alone always get index 0.
		payload.index = 0;
		payload.label = str;
		payload.view = v;
		this.PackData<ListEntryData.ListEntryPayload>(payload);
	}

	ListEntryData.ListEntryPayload dataInner;

	internal struct ListEntryPayload
	{
		internal string label;

		internal int index;

		internal IGenericListEntryView view;
	}
}
