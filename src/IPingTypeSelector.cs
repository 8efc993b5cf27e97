/*
 * Component that marks a PingType as selected or deselected.
 */
using Svelto.ES.Legacy;

internal interface IPingTypeSelector : IComponent
{
    void SelectPingType(bool selected, Simulation.PingType pingType);
}
