/*
 * Holds one GenericListEntryPayload for a generic list entry and exposes it through type-checked
 * PackData and UnpackData. Every constructor builds the payload and stores it through PackData.
 */
using Robocraft.GUI;
using UnityEngine;

internal sealed class GenericListEntryData : IGenericComponentDataContainer
{
	internal struct GenericListEntryPayload
	{
		internal string name;

		internal int integerData;

		internal IGenericListEntryView view;

		internal string description;
	}

	private GenericListEntryData.GenericListEntryPayload payload;

	public GenericListEntryData(GenericListEntryData.GenericListEntryPayload payload)
	{
		this.PackData<GenericListEntryData.GenericListEntryPayload>(payload);
	}

	public GenericListEntryData(IGenericListEntryView component, int integerData, string name, string stringDescription)
	{
		GenericListEntryData.GenericListEntryPayload data = new GenericListEntryData.GenericListEntryPayload();
		data.integerData = integerData;
		data.view = component;
		data.name = name;
		data.description = stringDescription;
		this.PackData<GenericListEntryData.GenericListEntryPayload>(data);
	}

	/// <summary>
	/// Short form: integerData is 0 and description stays null.
	/// </summary>
	public GenericListEntryData(IGenericListEntryView component, string name)
	{
		GenericListEntryData.GenericListEntryPayload data = new GenericListEntryData.GenericListEntryPayload();
		data.integerData = 0;
		data.name = name;
		data.view = component;
		this.PackData<GenericListEntryData.GenericListEntryPayload>(data);
	}

	/// <summary>
	/// Only a GenericListEntryPayload is stored; data of any other type is silently ignored.
	/// </summary>
	public void PackData<T>(T data)
	{
		if (typeof(T) == typeof(GenericListEntryData.GenericListEntryPayload))
		{
			this.payload = (GenericListEntryData.GenericListEntryPayload)((object)data);
		}
	}

	/// <summary>
	/// Returns a copy of the stored struct, or default(T) for any other type, so changing the
	/// returned value does not change the entry.
	/// </summary>
	public T UnpackData<T>()
	{
		if (typeof(T) == typeof(GenericListEntryData.GenericListEntryPayload))
		{
			return (T)((object)this.payload);
		}
		return default(T);
	}
}
