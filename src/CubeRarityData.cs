/*
 * Holds a rarity tier's settings: display name, rarity, batch, recycle and forge costs, and
 * whether the tier can be recycled, forged or found in crates. Every property has a private setter
 * and is assigned only in the constructor, so the values are fixed once the object is built.
 */
using UnityEngine;
using Loot;

public class CubeRarityData
{
    /// <summary>
    /// Each argument maps to the property of the same name. recycleCost is unsigned, while
    /// forgeCost is a signed int.
    /// </summary>
    public CubeRarityData(string name,  CubeRarity rarity, uint batch, uint recycleCost, int forgeCost, bool canBeRecycled, bool canBeForged, bool inCrate)
    {
        this.name = name;
        
        this.rarity = rarity;
     
        this.batch = batch;
     
        this.recycleCost = recycleCost;
      
        this.forgeCost = forgeCost;
      
        this.canBeRecycled = canBeRecycled;
     
        this.canBeForged = canBeForged;
      
        this.inCrate = inCrate;
    }
    
    public string name { get; private set; }
    
    public CubeRarity rarity { get; private set; }
    
    public uint batch { get; private set; }
    
    public uint recycleCost { get; private set; }
    
    public int forgeCost { get; private set; }
    
    public bool canBeRecycled { get; private set; }
    
    public bool canBeForged { get; private set; }
    
    public bool inCrate { get; private set; }
}
