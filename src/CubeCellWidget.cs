using System.Globalization;
using Loot;
using UnityEngine;

/// <summary>
/// One cube's cell in the recycler and the forge: its sprite, name, cost and the number owned, the
/// buttons that take it out of the cart, the mark of a new cube and a background for each rarity.
/// </summary>
internal sealed class CubeCellWidget : MonoBehaviour
{
	public CubeTypeID type;

	public UISprite cubeSprite;
	public UILabel nameLabel;
	public UILabel countOfCubesOwnedLabel;
	public UILabel robitsCostLabel;
	public GameObject subtractButton;
	public GameObject disabledSubtractButton;
	public GameObject newCubeSpriteGobj;
	public GameObject mainOverlayButton;
	/// <summary>
	/// Indexed by the rarity's value, so the order must match CubeRarity.
	/// </summary>
	public GameObject[] rarityBackgrounds = new GameObject[0];

	/// <summary>
	/// Shows how many will be owned once the cart goes through; e.g. 5 owned with 3 in the cart to
	/// recycle, a change of -3, shows 2.
	/// </summary>
	public void UpdateCountOwnedLabel(uint owned, int change)
	{
		long count = owned + (long)change;
		countOfCubesOwnedLabel.text = count.ToString("N0", CultureInfo.InvariantCulture);
	}

	public void SetBackground(CubeRarity rarity)
	{
		for (int i = 0; i < rarityBackgrounds.Length; i++)
		{
			rarityBackgrounds[i].SetActive(i == (int)rarity);
		}
	}
}
