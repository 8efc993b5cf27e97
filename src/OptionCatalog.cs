/*
 * Describes the configurable game options and formats option values for display. Options is a
 * fixed, read-only list of 22 descriptors, each with a looked-up name, a value type and, for the
 * 18 int options, an allowed range; the 4 bool options have no range. FormatValue chooses a
 * formatting rule by option key. The rules are a suffix for game time, minutes and seconds for the
 * timing options, the bare value for counts and CPU limits, and another suffix for everything
 * else.
 */
using System;
using System.Collections.Generic;

internal static class OptionCatalog
{
	/// <summary>
	/// Builds a string and converts it with Convert.ChangeType, so T must accept a conversion from
	/// string. A null value throws on ToString in every branch except the timing branch, where
	/// Convert.ToInt32 treats null as 0.
	/// </summary>
	public static T FormatValue<T>(GameOptionKeys.OptionEnum option, object value)
	{
		switch (option)
		{
		case GameOptionKeys.OptionEnum.GameTimeValue:
			// Appends a looked-up suffix to the raw value.
			return (T)((object)Convert.ChangeType(value.ToString() + StringLookup.Lookup(1458709331), typeof(T)));
		case GameOptionKeys.OptionEnum.CaptureEliminationTimeValue:
		case GameOptionKeys.OptionEnum.RespawnTimeBattleArenaValue:
		case GameOptionKeys.OptionEnum.RespawnTimeTeamDeathmatchValue:
		case GameOptionKeys.OptionEnum.RespawnTimeThePitValue:
		case GameOptionKeys.OptionEnum.CoreDestroyTimeValue:
		{
			// Splits seconds into minutes and seconds, each padded to two digits around a
			// looked-up separator, so 125 gives 02 and 05. PadLeft never truncates, so 6000
			// seconds gives a three-digit 100 minutes.
			int num = Convert.ToInt32(value);
			int num2 = num / 60;
			int num3 = num % 60;
			return (T)((object)Convert.ChangeType(num2.ToString().PadLeft(2, '0') + StringLookup.Lookup(1458756115) + num3.ToString().PadLeft(2, '0'), typeof(T)));
		}
		case GameOptionKeys.OptionEnum.PointsTotalRequiredValue:
		case GameOptionKeys.OptionEnum.NumberOfKillsToWin:
		case GameOptionKeys.OptionEnum.CoreAppearFrequencyValue:
		case GameOptionKeys.OptionEnum.MinCPUValue:
		case GameOptionKeys.OptionEnum.MaxCPUValue:
			// Counts and CPU limits are shown as the bare value.
			return (T)((object)Convert.ChangeType(value.ToString(), typeof(T)));
		default:
			// Every other key, including any not listed, gets the value plus a different looked-up
			// suffix.
			return (T)((object)Convert.ChangeType(value.ToString() + StringLookup.Lookup(1458757604), typeof(T)));
		}
	}

	/// <summary>
	/// The ReadOnlyCollection wrapper makes Add and indexer sets throw NotSupportedException. The
	/// descriptors are structs, so reading one returns a copy. In each ranged entry, Min equals
	/// Step and Max is 50 × Step, for example 10, 500, 10 and 200, 10000, 200.
	/// </summary>
	public static readonly IList<OptionCatalog.OptionDescriptor> Options = new System.Collections.ObjectModel.ReadOnlyCollection<OptionCatalog.OptionDescriptor>(new OptionCatalog.OptionDescriptor[]
	{
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458708814), typeof(bool), null),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458708656), typeof(bool), null),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458708637), typeof(bool), null),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458708613), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(10, 500, 10))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458708714), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(10, 500, 10))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458708691), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(10, 500, 10))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458708537), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(1, 50, 1))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458708534), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(3, 150, 3))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458708500), typeof(bool), null),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458708592), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(1, 50, 1))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458708570), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(1, 50, 1))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458708549), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(1, 50, 1))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458709417), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(1, 50, 1))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458709404), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(1, 50, 1))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458709379), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(1, 50, 1))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458709485), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(10, 500, 10))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458709462), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(10, 500, 10))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458709299), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(10, 500, 10))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458709286), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(10, 500, 10))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458709249), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(10, 500, 10))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458709353), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(200, 10000, 200))),
		new OptionCatalog.OptionDescriptor(StringLookup.Lookup(1458709348), typeof(int), new OptionCatalog.OptionRange?(new OptionCatalog.OptionRange(200, 10000, 200)))
	});

	/// <summary>
	/// Bounds and step for an int option; the constructor's increment argument becomes Step.
	/// </summary>
	public struct OptionRange
	{
		public int Min;

		public int Max;

		public int Step;

		public OptionRange(int min, int max, int increment)
		{
			this.Min = min;
			this.Max = max;
			this.Step = increment;
		}
	}

	/// <summary>
	/// One option entry; Range is null for the bool entries.
	/// </summary>
	public struct OptionDescriptor
	{
		public string Name;

		public Type ValueType;

		public OptionRange? Range;

		public OptionDescriptor(string name, Type type, OptionCatalog.OptionRange? range)
		{
			this.Name = name;
			this.ValueType = type;
			this.Range = range;
		}
	}
}
