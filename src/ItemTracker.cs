/*
 * Keeps per-item state in five dictionaries keyed by the same descriptor (progress, rate, count,
 * visual node list, cooldown), plus a selected item and an active flag that is set only at
 * construction.
 */
using System.Collections.Generic;
using Svelto.DataStructures;

internal sealed class ItemTracker
{
    ItemDescriptor m_itemDescriptor;

    bool m_isActive;

    /// <summary>
    /// 48 is only the starting capacity.
    /// </summary>
    public Dictionary<ItemDescriptor, float> progressByItem = new Dictionary<ItemDescriptor, float>(48);
    public Dictionary<ItemDescriptor, float> rateByItem = new Dictionary<ItemDescriptor, float>(48);
    public Dictionary<ItemDescriptor, int> countByItem = new Dictionary<ItemDescriptor, int>(48);
    public Dictionary<ItemDescriptor, FasterList<VisualNode>> entriesByItem = new Dictionary<ItemDescriptor, FasterList<VisualNode>>();
    public Dictionary<ItemDescriptor, CooldownState2> cooldownByItem = new Dictionary<ItemDescriptor, CooldownState2>();

    public ItemTracker(bool isActive)
    {
        setActive(isActive);
    }

    public ItemDescriptor GetSelectedItem()
    {
        return m_itemDescriptor;
    }

    public void AddItem(ItemDescriptor typeID)
    {
        // countByItem.Add runs first, so a duplicate descriptor throws before any dictionary
        // changes; rate and progress use the indexer and would simply overwrite.
        countByItem.Add(typeID, 0);
        entriesByItem.Add(typeID, new FasterList<VisualNode>());
        rateByItem[typeID] = 0f;
        progressByItem[typeID] = 0f;
        cooldownByItem.Add(typeID, new CooldownState2());
    }

    public void SelectItem(ItemDescriptor itemDescriptor)
    {
        m_itemDescriptor = itemDescriptor;
    }

    public bool IsActive()
    {
        return m_isActive;
    }

    void setActive(bool isActive)
    {
        m_isActive = isActive;
    }
}
