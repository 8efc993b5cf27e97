/// <summary>
/// A node component of a wheeled machine's skid sound, which WeaponSettingsNode implements:
/// whether it plays (active), and the forward (threshold) and sideways (scale) slip last sent to
/// it.
/// </summary>
internal interface EffectComponent
{
	bool IsActive();
	void SetActive(bool value);
	float GetThreshold();
	void SetThreshold(float value);
	float GetScale();
	void SetScale(float value);
}
