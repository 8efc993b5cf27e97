using System;

/// <summary>
/// Base of the selectors of the cube to place: the chosen cube type, its index in the list, its
/// level and its colour scheme, each with listeners told when it changes. A selector decides how it
/// records the chosen type.
/// </summary>
internal abstract class CubeTypeSelectorBase : CubeColorUpdaterRegistry
{
	protected CubeTypeID selectedCubeType;
	private int index;
	private byte level;
	private ColorSchemeData cube;

	private event Action<CubeTypeID> cubeTypeChanged;
	private event Action<ColorSchemeData> cubeChanged;
	private event Action<byte> levelChanged;
	private event Action<int> indexChanged;

	protected abstract void SetCubeType(CubeTypeID cubeTypeId);

	void CubeColorUpdaterRegistry.SetCubeType(CubeTypeID cubeType)
	{
		SetCubeType(cubeType);
		if (cubeTypeChanged != null)
		{
			cubeTypeChanged(selectedCubeType);
		}
	}

	public CubeTypeID GetCubeType()
	{
		return selectedCubeType;
	}

	public void SetIndex(int value)
	{
		index = value;
		if (indexChanged != null)
		{
			indexChanged(value);
		}
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetLevel(byte value)
	{
		level = value;
		if (levelChanged != null)
		{
			levelChanged(value);
		}
	}

	public byte GetLevel()
	{
		return level;
	}

	public void SetCube(ColorSchemeData value)
	{
		cube = value;
		if (cubeChanged != null)
		{
			cubeChanged(value);
		}
	}

	public ColorSchemeData GetCube()
	{
		return cube;
	}

	public void SubscribeCubeTypeChanged(Action<CubeTypeID> listener) { cubeTypeChanged += listener; }
	public void UnsubscribeCubeTypeChanged(Action<CubeTypeID> listener) { cubeTypeChanged -= listener; }
	public void SubscribeCubeChanged(Action<ColorSchemeData> listener) { cubeChanged += listener; }
	public void UnsubscribeCubeChanged(Action<ColorSchemeData> listener) { cubeChanged -= listener; }
	public void SubscribeLevelChanged(Action<byte> listener) { levelChanged += listener; }
	public void UnsubscribeLevelChanged(Action<byte> listener) { levelChanged -= listener; }
	public void SubscribeIndexChanged(Action<int> listener) { indexChanged += listener; }
	public void UnsubscribeIndexChanged(Action<int> listener) { indexChanged -= listener; }
}
