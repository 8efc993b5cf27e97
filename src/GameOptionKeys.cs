using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// The options of the current custom game, read from its session: a tick box reads an option as
/// a bool, a slider as its position between the option's bounds, a label as the formatted value.
/// Each option's number is its index in OptionCatalog.Options.
/// </summary>
internal sealed class GameOptionKeys : ObservableDataSource
{
	public enum OptionEnum
	{
		HealthRegenYesNo = 0,
		CaptureSegmentMemoryYesNo = 1,
		BaseShieldsGoDownYesNo = 2,
		GameTimeValue = 3,
		CaptureEliminationTimeValue = 4,
		CoreDestroyTimeValue = 5,
		NumberOfKillsToWin = 6,
		PointsTotalRequiredValue = 7,
		PointsMultipliedByKillStreakOnOff = 8,
		DamageMultiplier = 9,
		HealthMultiplier = 10,
		PowerMultiplier = 11,
		CoreAppearFrequencyValue = 12,
		RespawnTimeBattleArenaValue = 15,
		RespawnTimeTeamDeathmatchValue = 16,
		RespawnTimeThePitValue = 17,
		MinCPUValue = 20,
		MaxCPUValue = 21,
	}

	private readonly IServiceRequestFactory requestFactory;

	private Dictionary<string, string> values;

	public GameOptionKeys(IServiceRequestFactory requestFactory)
	{
		this.requestFactory = requestFactory;
	}

	public override int GetCount(int column)
	{
		if (column == 0 && values != null)
		{
			return OptionCatalog.Options.Count;
		}
		return 0;
	}

	public override T GetData<T>(int index, int column)
	{
		OptionCatalog.OptionDescriptor option = OptionCatalog.Options[index];
		string text;
		if (values == null || !values.TryGetValue(option.Name, out text))
		{
			return default(T);
		}
		if (typeof(T) == typeof(bool))
		{
			return (T)(object)bool.Parse(text);
		}
		if (typeof(T) == typeof(float) && option.Range.HasValue)
		{
			OptionCatalog.OptionRange range = option.Range.Value;
			return (T)(object)((float)(int.Parse(text) - range.Min) / (range.Max - range.Min));
		}
		if (typeof(T) == typeof(string))
		{
			return OptionCatalog.FormatValue<T>((OptionEnum)index, text);
		}
		return default(T);
	}

	/// <summary>
	/// The value an option takes at a slider position from 0 to 1: its minimum plus the nearest
	/// whole number of steps, so with 10 to 500 by 10, 0.5 gives 250.
	/// </summary>
	public int hig(OptionEnum option, float sliderValue)
	{
		OptionCatalog.OptionRange range = OptionCatalog.Options[(int)option].Range.Value;
		int steps = (int)Math.Round(sliderValue * (range.Max - range.Min) / range.Step);
		return range.Min + steps * range.Step;
	}

	public override void WaitForService(Action onLoaded, Action<ServiceBehaviour> onFailed)
	{
		TaskRunner.Instance.Run(LoadRoutine(onLoaded, onFailed));
	}

	private IEnumerator LoadRoutine(Action onLoaded, Action<ServiceBehaviour> onFailed)
	{
		CustomGameSessionRequest sessionRequest = requestFactory.Create<CustomGameSessionRequest>();
		TaskService<GameSessionSnapshot> sessionTask = new TaskService<GameSessionSnapshot>(sessionRequest);
		yield return sessionTask;
		if (!sessionTask.succeeded)
		{
			onFailed(sessionTask.behaviour);
			yield break;
		}
		// A player who is only invited has no session yet, and so no options.
		RoomInfo session = sessionTask.result.session;
		values = session != null ? session.properties : null;
		onLoaded();
		RaiseChanged();
	}
}
