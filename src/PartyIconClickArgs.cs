/*
 * Carries the details of a click on a party icon: its state, widget, index, mouse button and
 * label. All fields are readonly and are set once in the constructor.
 */
#region

using UnityEngine;

#endregion

internal sealed class PartyIconClickArgs
{
    internal readonly Mothership.GUI.Party.PartyIconState IconState;

    internal readonly UIWidget Widget;

    internal readonly int Index;

    internal readonly MouseButton Button;

    internal readonly string Label;

    internal PartyIconClickArgs(Mothership.GUI.Party.PartyIconState iconState, UIWidget widget, int index, MouseButton button, string label)
    {
        this.Button = button;
        this.Widget = widget;
        this.Index = index;
        this.IconState = iconState;
        this.Label = label;
    }
}
