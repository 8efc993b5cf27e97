/*
 * Immutable record of a rate, an amount, an input source id, a min/max range, a revision and an
 * expiry time. The constructor copies the values as given, without checking that min is at most
 * max.
 */
using System;

internal sealed class TimingData
{
	public readonly float rate;
	public readonly uint amount;
	public readonly int inputSourceID;
	public readonly float minValue;
	public readonly float maxValue;
	public readonly uint revision;
	public readonly DateTime expirationTime;

	public TimingData(float rate, uint amount, int inputSourceID, float minValue, float maxValue, uint revision, DateTime expirationTime)
	{
		this.rate = rate;
		this.amount = amount;
		this.inputSourceID = inputSourceID;
		this.minValue = minValue;
		this.maxValue = maxValue;
		this.revision = revision;
		this.expirationTime = expirationTime;
	}
}
