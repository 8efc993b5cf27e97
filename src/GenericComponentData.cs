/*
 * Stores a list entry's title, description, category and view in one payload struct. The struct is
 * packed at construction and read back through the generic pack and unpack calls.
 */
using System;
using Robocraft.GUI;

internal sealed partial class GenericComponentData : IGenericComponentDataContainer
{
	private DataPayload data;

	public GenericComponentData(string title, string description, GenericListEntryCategory category, IGenericListEntryView view)
	{
		DataPayload payload = default(DataPayload);
		payload.Title = title;
		payload.Description = description;
		payload.Category = category;
		payload.View = view;
		this.PackData<DataPayload>(payload);
	}

	public void PackData<T>(T value)
	{
		// Any type other than DataPayload is ignored, and the stored payload stays unchanged.
		if (typeof(T) == typeof(DataPayload))
		{
			this.data = (DataPayload)Convert.ChangeType(value, typeof(DataPayload));
		}
	}

	public T UnpackData<T>()
	{
		if (typeof(T) == typeof(DataPayload))
		{
			T result = (T)((object)Convert.ChangeType(this.data, typeof(T)));
			return result;
		}
		// Asking for any other type returns that type's default value, for example null for a
		// reference type.
		return default(T);
	}

	internal struct DataPayload
	{
		internal string Title;

		internal string Description;

		internal GenericListEntryCategory Category;

		internal IGenericListEntryView View;
	}
}
