using UnityEngine;

/// <summary>
/// The HUD of the cube gun: how many cubes are left to shoot.
/// </summary>
internal sealed class CubeGunView : MonoBehaviour
{
	public UILabel cubesLeftLabel;

	public void SetNumCubesLeft(uint cubesLeft)
	{
		cubesLeftLabel.text = cubesLeft.ToString();
	}
}
