/*
 * Exposes a read-only array of track suspension items.
 */
using Simulation;

interface ISuspensionItemsHolder
{
    TrackSuspensionItem[] suspensionItems { get; }
}
