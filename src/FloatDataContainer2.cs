/*
 * Stores one float behind a generic pack/unpack interface; packing a non-float stores 0, and
 * unpacking as a non-float type zeroes the stored value and returns default(T).
 */
using System;
using Robocraft.GUI;

internal sealed class FloatDataContainer2 : IGenericComponentDataContainer
{
	private float storedValue;

	public FloatDataContainer2(float position)
	{
		this.PackData<float>(position);
	}

	public void PackData<T>(T value)
	{
		if (value.GetType() == typeof(float))
		{
			object obj = value;
			this.storedValue = Convert.ToSingle(obj);
		}
		else
		{
			this.storedValue = 0f;
		}
	}

	public T UnpackData<T>()
	{
		if (typeof(T) == typeof(float))
		{
			T result = (T)((object)Convert.ChangeType(this.storedValue, typeof(T)));
			return result;
		}
		this.storedValue = 0f;
		return default(T);
	}
}
