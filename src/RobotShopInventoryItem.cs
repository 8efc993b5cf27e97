/*
 * Shows a cube's name and formatted amount on labels and activates only the background whose index
 * matches the rarity's integer value.
 */
using System.Collections.Generic;
using UnityEngine;

internal class RobotShopInventoryItem : MonoBehaviour
{
    public UILabel cubeName;
    public UILabel amount;

    public List<GameObject> backgrounds;

    public float verticalSpacing = 0f;

    public void SetData(string name, uint amount, Loot.CubeRarity rarity)
    {
        cubeName.text = name;
        this.amount.text = string.Format(StringLookup.Lookup(1458720380), amount);

        for (var i = 0; i < backgrounds.Count; ++i)
        {
            // A rarity value past the list's end leaves every background hidden.
            backgrounds[i].SetActive(i == (int)rarity);
        }
    }
}
