using System.Collections;

/// <summary>
/// Part of the garage's interface that follows the shared enabled flag, as the other garage
/// presenters do (anil sets it); when the profile is synced it is reset, enabled again, and its
/// load routine runs, which has nothing to fetch of its own.
/// </summary>
internal sealed class Stats
{
	bool _enabled = true;

	public void anil(bool enabled)
	{
		_enabled = enabled;
	}

	public void ResetStats()
	{
		_enabled = true;
	}

	public IEnumerator LoadStatsRoutine()
	{
		yield break;
	}
}
