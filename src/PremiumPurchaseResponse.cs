/*
 * Holds the result of a premium purchase: the remaining premium time and whether premium is for
 * life. Both values are set once in the constructor through private setters and can only be read
 * from outside.
 */
using System;

public class PremiumPurchaseResponse
{
	public TimeSpan timeLeft
	{
		get { return _timeLeft; }
	}
	private void SetTimeLeft(TimeSpan val)
	{
		_timeLeft = val;
	}

	public bool hasPremiumForLife
	{
		get { return _hasPremiumForLife; }
	}
	private void SetHasPremiumForLife(bool val)
	{
		_hasPremiumForLife = val;
	}

	#region Properties

	#endregion
	#region Fields

	private TimeSpan _timeLeft;
	private bool _hasPremiumForLife;

	#endregion

	#region Constructor

	public PremiumPurchaseResponse(TimeSpan member, bool forlife)
	{
		SetTimeLeft(member);
		SetHasPremiumForLife(forlife);
	}

	#endregion
}
