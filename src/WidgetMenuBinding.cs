/*
 * Pairs a UI widget with its text and popup menu items. Those three are fixed at construction,
 * while IsActive stays mutable and starts false.
 */
using UnityEngine;


internal sealed class WidgetMenuBinding
{
    public readonly UIWidget Widget;
    public readonly string Text;
    public readonly PartyPopupMenuItems MenuItems;
    public bool IsActive;

    public WidgetMenuBinding(UIWidget widget, string text, PartyPopupMenuItems menuItems)
    {
        Widget = widget;
        Text = text;
        MenuItems = menuItems;
    }
}
