/*
 * Extends DestroyCubesRequest with an empty-table constructor and SetCounters, which passes a
 * replacement table to Init.
 */
using System.Collections.Generic;

internal sealed class CounterTableBlob : DestroyCubesRequest
{
	public CounterTableBlob() : base(new Dictionary<int, Dictionary<uint, uint>>()) {}

	public CounterTableBlob(byte[] data) : base(data) {}

	public void SetCounters(Dictionary<int, Dictionary<uint, uint>> dataSet)
	{
		Init(dataSet);
	}
}
