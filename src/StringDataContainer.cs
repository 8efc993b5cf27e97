/*
 * Holds a single string for GUI components, and only the string type can be packed or unpacked.
 */
using System;
using Robocraft.GUI;

internal sealed class StringDataContainer : IGenericComponentDataContainer
{
	private string data;

	public StringDataContainer(string value)
	{
		this.PackData(value);
	}

	public void PackData<T>(T value)
	{
		if (typeof(T) == typeof(string))
		{
			data = value as string;
		}
		else
		{
			// Any non-string value stores an empty string instead.
			data = string.Empty;
		}
	}

	public T UnpackData<T>()
	{
		if (typeof(T) == typeof(string))
		{
			T result = (T)Convert.ChangeType(data, typeof(T));
			return result;
		}
		// Asking for any other type clears the stored string and returns that type's default.
		data = string.Empty;
		return default(T);
	}
}
