/*
 * Holds one weapon slot's item data and the view nodes whose camera data follow the slot's enabled
 * flag. Both constructors derive the item key and category from the descriptor.
 */
using Simulation.Hardware.Weapons;
using Svelto.DataStructures;

internal sealed class WeaponSlot
{
    public bool active;
    public string name;
    public int slotId;
    public int index;
    public ItemDescriptor itemDescriptor;
    public int itemKey;
    public int itemCategory;
    public CrosshairType crosshairType;
    /// <summary>
    /// Last value given to SetEnabled, false until it is first called.
    /// </summary>
    private bool _enabled;
    public FasterList<ViewNode> Handles = new FasterList<ViewNode>();

    public WeaponSlot(int index, ItemDescriptor descriptor, CrosshairType crosshairType)
    {
        this.index = index;
        itemDescriptor = descriptor;
        this.crosshairType = crosshairType;
        SetItem(descriptor);
    }

    /// <summary>
    /// Leaves index and crosshairType at their defaults.
    /// </summary>
    public WeaponSlot(ItemDescriptor descriptor)
    {
        SetItem(descriptor);
    }

    public void AddHandle(ViewNode handle)
    {
        // A handle added while enabled is switched on at once. Otherwise it is left as it is.
        Handles.Add(handle);
        if (_enabled)
            handle.CameraData.SetActive(true);
    }

    public void SetEnabled(bool enabled)
    {
        _enabled = enabled;
        for (int i = Handles.Count - 1; i >= 0; i--)
        {
            ViewNode handle = Handles[i];
            handle.CameraData.SetActive(enabled);
        }
    }

    /// <summary>
    /// Sets the key from the descriptor and fills itemCategory from that key. Name, index and
    /// slotId are not touched.
    /// </summary>
    private void SetItem(ItemDescriptor descriptor)
    {
        itemDescriptor = descriptor;
        itemKey = ItemKeys.ToItemKey(itemDescriptor);
        ItemKeys.ExtractCategory(itemKey, out itemCategory);
    }
}
