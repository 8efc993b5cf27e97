/*
 * After injection, registers three custom GUI components with the injected factory, each pairing a
 * looked-up name with a view type and a handler type; ViewRegistry must already be set when
 * OnDependenciesInjected runs.
 */
using Svelto.IoC;

internal sealed class ViewRegistryInitializer : IInitialize
{
    [Inject]
    internal GuiComponentFactory ViewRegistry
    {
        get;
        private set;
    }

    void IInitialize.OnDependenciesInjected()
    {
        ViewRegistry.RegisterCustomComponent(StringLookup.Lookup(1458705907), typeof(Robocraft.GUI.ClanSearchListComponentView), typeof(ClanSearchListAdapter));
        ViewRegistry.RegisterCustomComponent(StringLookup.Lookup(1458705894), typeof(Robocraft.GUI.ClanPlayersListComponentView), typeof(ClanPlayersListController));
        ViewRegistry.RegisterCustomComponent(StringLookup.Lookup(1458705869), typeof(Robocraft.GUI.GenericExpandeableListComponentView), typeof(ListItemButtonHandler));
    }
}
