/*
 * Holds one float for a GUI component and exposes it through the generic PackData and UnpackData
 * pair.
 */
using System;
using Robocraft.GUI;

internal sealed class FloatDataContainer : IGenericComponentDataContainer
{
	public FloatDataContainer(float newMaxSpeed)
	{
		this.PackData<float>(newMaxSpeed);
	}

	public void PackData<T>(T data)
	{
		// Any type other than float stores 0 and does not attempt a conversion.
		if (typeof(T) == typeof(float))
		{
			this.value = Convert.ToSingle(data);
		}
		else
		{
			this.value = 0f;
		}
	}

	public T UnpackData<T>()
	{
		if (typeof(T) == typeof(float))
		{
			return (T)((object)Convert.ChangeType(this.value, typeof(T)));
		}
		this.value = 0f;
		return default(T);
	}

	private float value;
}
