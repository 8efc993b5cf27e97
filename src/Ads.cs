/// <summary>
/// Part of the garage's interface that follows the shared enabled flag, as the other garage
/// presenters do; Reset enables it again when the profile is synced.
/// </summary>
internal sealed class Ads
{
	bool _enabled = true;

	public bool IsEnabled()
	{
		return _enabled;
	}

	public void SetEnabled(bool enabled)
	{
		_enabled = enabled;
	}

	public void Reset()
	{
		_enabled = true;
	}
}
