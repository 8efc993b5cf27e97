/*
 * Exposes a read-only array of wheel spin items.
 */
using Simulation;

interface ISpinningItemsHolder
{
    WheelSpinItem[] spinningItems { get; }
}
