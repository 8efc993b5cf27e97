/*
 * Enabled flag with a getter and setter, plus EnabledChanged and Activated dispatchers that carry
 * an int.
 */
using Svelto.ECS.Legacy;

internal interface CloakEquipEvent
{
    bool IsEnabled();
    void SetEnabled(bool enabled);
    Dispatcher<CloakEquipEvent, int> EnabledChanged();
    Dispatcher<CloakEquipEvent, int> Activated();
}
