/*
 * Piecewise linear curve over uint keys, built from a string-keyed dictionary while tracking the
 * key and value bounds. Evaluate clamps the key to the stored range and returns the exact sample
 * on a hit. Otherwise it interpolates between the two neighbouring samples. Clone shares the same
 * Samples and key list with the original rather than copying them.
 */
using System;
using System.Collections.Generic;

internal sealed class ValueCurve : ICloneable
{
	public readonly SortedList<uint, float> Samples;

	private List<uint> sortedKeys;

	public uint maxKey;

	public uint minKey;

	public float maxValue;

	public float minValue;

	private ValueCurve(ValueCurve other)
	{
		Samples = other.Samples;
		sortedKeys = other.sortedKeys;
		maxKey = other.maxKey;
		minKey = other.minKey;
		maxValue = other.maxValue;
		minValue = other.minValue;
	}

	public ValueCurve(Dictionary<string, object> data)
	{
		maxKey = 0u;
		minKey = 1000000u;
		maxValue = 0f;
		minValue = 10000f;
		Samples = new SortedList<uint, float>();
		foreach (KeyValuePair<string, object> item in data)
		{
			// Keys must parse as unsigned integers; two strings that parse alike, such as "1" and
			// "01", make SortedList.Add throw on the duplicate.
			uint key = Convert.ToUInt32(item.Key);
			if (key > maxKey)
			{
				maxKey = key;
			}
			if (key < minKey)
			{
				minKey = key;
			}
			float sample = Convert.ToSingle(item.Value);
			if (sample < minValue)
			{
				minValue = sample;
			}
			if (sample > maxValue)
			{
				maxValue = sample;
			}
			float value = Convert.ToSingle(item.Value);
			Samples.Add(key, value);
		}
		sortedKeys = new List<uint>(Samples.Keys);
	}

	public object Clone()
	{
		ValueCurve result = new ValueCurve(this);
		return result;
	}

	public float Evaluate(uint key)
	{
		if (key > maxKey)
		{
			key = maxKey;
		}
		if (key < minKey)
		{
			key = minKey;
		}
		// Example: with samples 10→1 and 20→3, key 15 is missing and BinarySearch returns ~1, so
		// the neighbours are indices 0 and 1, t is 0.5 and the result is 2. The clamp above keeps
		// both indices inside the list.
		int index = sortedKeys.BinarySearch(key);
		if (index < 0)
		{
			int upperIndex = ~index;
			int lowerIndex = upperIndex - 1;
			uint upperKey = sortedKeys[upperIndex];
			uint lowerKey = sortedKeys[lowerIndex];
			float t = UnityEngine.Mathf.InverseLerp(lowerKey, upperKey, key);
			float lowerValue = Samples[lowerKey];
			float upperValue = Samples[upperKey];
			float result = UnityEngine.Mathf.Lerp(lowerValue, upperValue, t);
			return result;
		}
		return Samples[key];
	}
}
