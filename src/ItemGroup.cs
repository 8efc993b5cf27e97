/*
 * Holds a group id and a list of InGameStatValue items; Items returns the stored list itself, so a
 * caller's changes to it also change the group.
 */
using System.Collections.Generic;

sealed class ItemGroup
{
    int _groupId;
    List<InGameStatValue> _items;

    public ItemGroup(int groupId, List<InGameStatValue> items)
    {
        SetGroupId(groupId);
        SetItems(items);
    }

    public int GroupId()
    {
        return _groupId;
    }

    void SetGroupId(int groupId)
    {
        _groupId = groupId;
    }

    public List<InGameStatValue> Items()
    {
        return _items;
    }

    void SetItems(List<InGameStatValue> items)
    {
        _items = items;
    }
}
