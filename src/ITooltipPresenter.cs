/*
 * A presenter that shows a tooltip for a UIWidget with arbitrary data at a given anchor.
 */
using Robocraft.GUI.Iteration2;

interface ITooltipPresenter : IPresenter
{
    void ShowTooltip(UIWidget widget, object data, GenericTooltipArea.TooltipAnchor anchor);
}
