/// <summary>
/// A node component of a wheeled machine's engine sound, which WeaponSettingsNode implements:
/// whether it plays (enabled), and the level (duration), speed (elapsed) and load (offset) last
/// sent to it.
/// </summary>
internal interface StatsComponent
{
	bool IsEnabled();
	void SetEnabled(bool value);
	float GetDuration();
	void SetDuration(float value);
	float GetElapsed();
	void SetElapsed(float value);
	float GetOffset();
	void SetOffset(float value);
}
