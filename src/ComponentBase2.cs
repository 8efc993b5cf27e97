/*
 * GUI component bound to a ComponentView. It has a name, target player data, activate and
 * deactivate calls, and a generic message handler.
 */
using Robocraft.GUI;

internal interface ComponentBase2
{
    ComponentView GetView();
    string GetName();
    void SetViewName(string name);
    void SetTarget(BrawlInfo playerData);
    void SetView(ComponentView view);
    void Activate();
    void Deactivate();
    void HandleMessage(GenericComponentMessage message);
}
