using Svelto.ECS;
using UnityEngine;

/// <summary>
/// The HUD's power bar of the local machine: the charge that its weapons spend, the bar filled to
/// its ratio to the full charge, whether it refills, and a warning shown when firing asks for more
/// than is left, until the charge rises again. The scene's scan builds it as the player's entity
/// (PlayerEntityDescriptor) from its own components.
/// </summary>
internal sealed class PowerBarImplementor : MonoBehaviour, IHeatSource, IEntityDescriptorHolder
{
	public UISlider bar;
	public GameObject notEnoughPower;

	float charge;
	float ratio;
	bool recharging = true;

	public float GetCharge()
	{
		return charge;
	}

	public void SetCharge(float value)
	{
		if (value > charge)
			notEnoughPower.SetActive(false);
		charge = value;
	}

	public float GetChargeRatio()
	{
		return ratio;
	}

	public void SetChargeRatio(float value)
	{
		ratio = value;
		bar.value = value;
	}

	public bool IsRecharging()
	{
		return recharging;
	}

	public void SetRecharging(bool value)
	{
		recharging = value;
	}

	public void NotifyNotEnoughCharge()
	{
		notEnoughPower.SetActive(true);
	}

	public EntityDescriptor BuildDescriptorType(object[] extraImplentors)
	{
		return new PlayerEntityDescriptor(GetComponents<MonoBehaviour>());
	}
}
