/*
 * Formats second counts as minutes and seconds, or as hours, minutes and seconds, joined with a
 * looked-up separator and number format.
 */
using UnityEngine;

internal sealed class TimeFormatter
{
	public TimeFormatter()
	{
	}

	/// <summary>
	/// For example, 125.7 gives 2 minutes and floor(5.7) = 5 seconds, and -30 gives -1 and 30.
	/// </summary>
	public static string FormatMinutesSeconds(float a)
	{
		int num = Mathf.FloorToInt(a / 60f);
		int num2 = Mathf.FloorToInt(a - (float)(num * 60));
		return num.ToString() + StringLookup.Lookup(1458756115) + num2.ToString(StringLookup.Lookup(1458756107));
	}

	/// <summary>
	/// For example, 3725 first gives 62 minutes and 5 seconds, then 1 hour and 2 minutes.
	/// </summary>
	public static string FormatHoursMinutesSeconds(int a)
	{
		int num = Mathf.FloorToInt((float)a / 60f);
		a = Mathf.FloorToInt(a - num * 60);
		int num2 = Mathf.FloorToInt((float)num / 60f);
		num = Mathf.FloorToInt(num - num2 * 60);
		return num2.ToString() + StringLookup.Lookup(1458756115) + num.ToString(StringLookup.Lookup(1458756107)) + StringLookup.Lookup(1458756115) + a.ToString(StringLookup.Lookup(1458756107));
	}
}
