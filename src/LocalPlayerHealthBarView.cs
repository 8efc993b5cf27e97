using UnityEngine;

/// <summary>
/// The health bar of the local player's robot on the HUD: full when the robot spawns, then the
/// health that each hit leaves; hidden while the robot is.
/// </summary>
internal sealed class LocalPlayerHealthBarView : MonoBehaviour
{
	public UIProgressBar healthBar;

	public void Enable(bool enable)
	{
		gameObject.SetActive(enable);
	}

	public void InitializeHealth()
	{
		healthBar.value = 1f;
	}

	public void UpdateHealth(float health)
	{
		healthBar.value = health;
	}
}
