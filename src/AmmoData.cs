/*
 * Exposes disabled and enabled flags, each paired with a change-dispatching wrapper.
 */
using Svelto.ECS;

interface AmmoData
{
    bool disabled { get; }

    DispatchOnChange<bool> isPartDisabled { get; }

    bool enabled { get; }

    DispatchOnChange<bool> isPartEnabled { get; }
}
