using UnityEngine;

/// <summary>
/// A weapon slot of the HUD's weapon order bar: the weapon's icon and hotkey, whether it is the
/// selected weapon, how much of its cooldown is left, and whether the weapon is destroyed.
/// </summary>
internal sealed class WeaponOrderButton : MonoBehaviour
{
	public UILabel hotkeyLabel;
	public UISprite weaponUISprite;
	public UISprite cooldownSprite;
	public GameObject selectedHighlight;
	public Animation notEnoughPowerAnimation;
	public float destroyedAlpha = 0.3f;

	public int itemDescriptorKey;

	private float cooldownDuration;

	public int itemCategoryInt
	{
		get
		{
			int category;
			ItemKeys.ExtractCategory(itemDescriptorKey, out category);
			return category;
		}
	}

	public void ShowSelected(bool selected)
	{
		selectedHighlight.SetActive(selected);
	}

	public void StartCooldown(float duration)
	{
		cooldownDuration = duration;
		SetTime(duration);
	}

	/// <summary>
	/// The cooldown sprite fills with the share of the cooldown that is left.
	/// </summary>
	public void SetTime(float remaining)
	{
		cooldownSprite.fillAmount = cooldownDuration > 0f ? Mathf.Clamp01(remaining / cooldownDuration) : 0f;
	}

	public void ResetCooldown()
	{
		cooldownDuration = 0f;
		cooldownSprite.fillAmount = 0f;
	}

	public void PlayNotEnoughPowerAnimation()
	{
		notEnoughPowerAnimation.Play();
	}

	public void ShowDestroyed()
	{
		weaponUISprite.alpha = destroyedAlpha;
	}

	public void ShowActive()
	{
		weaponUISprite.alpha = 1f;
	}

	public void ResetAlpha()
	{
		weaponUISprite.alpha = 1f;
	}
}
