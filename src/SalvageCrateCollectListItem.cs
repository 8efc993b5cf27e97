/*
 * A salvage crate list row showing a cube name, amount and rarity background. It sorts so higher
 * rarity comes first, with ties in reverse name order. Amount text set while the label is hidden
 * is stored and applied in Update once the label becomes visible.
 */
using System;
using UnityEngine;

/// <summary>
/// This class holds a list item to display a cube that has been collected from a salvage crate
/// </summary>
internal sealed class SalvageCrateCollectListItem : MonoBehaviour, IComparable
{
    public UILabel cubeName;
    public UILabel cubeAmount;
    private int _rarity;
    public GameObject[] backgrounds;

    private string _cubeAmount = string.Empty;
    private bool _needsUpdate;

    int IComparable.CompareTo(object obj)
    {
        var otherItem = (SalvageCrateCollectListItem)obj;
        if(otherItem._rarity == _rarity)
        {
            // Comparing the other name to this one reverses alphabetical order, so "B" sorts
            // before "A".
            return otherItem.cubeName.text.CompareTo(cubeName.text);
        }
        else
        {
            return otherItem._rarity > _rarity ? 1 : -1;
        }
    }

    public void Awake() 
    {
    }

    private void Update()
    {
        if (cubeAmount.isVisible && _needsUpdate)
        {
            cubeAmount.text = _cubeAmount;
            _needsUpdate = false;
        }   
    }

    public void SetName(string name)
    {
        cubeName.text = name;
    }

    public void SetQuantity(int quantity)
    {
        // A quantity of 5 yields the text "x5".
        _cubeAmount = FastConcatUtility.FastConcat<string>("x", quantity.ToString());
        if (cubeAmount.isVisible)
        {
            cubeAmount.text = _cubeAmount;
        }
        else
        {
            _needsUpdate = true;
        }
    }

    public void SetRarity(Loot.CubeRarity rarity)
    {
        _rarity = (int)rarity;
        for (int i=0; i<backgrounds.Length; i++)
        {
            backgrounds[i].SetActive(false);
        }
        // Every background is hidden first so only the one indexed by the rarity value stays
        // shown.
        backgrounds[(int)rarity].SetActive(true);
    }
}
