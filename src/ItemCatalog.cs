using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// The control settings of the garage's robots. The settings panel registers its view here; a
/// confirmed choice is saved for the selected garage slot and the panel is hidden.
/// </summary>
internal sealed class ItemCatalog
{
    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    private Mothership.RobotSettingsView view;
    private FasterList<ItemData2> robots = new FasterList<ItemData2>();

    public void AddView(Mothership.RobotSettingsView settingsView)
    {
        this.view = settingsView;
    }

    public void SetItems(FasterList<ItemData2> items)
    {
        this.robots = items;
    }

    /// <summary>
    /// Without a selected slot nothing is saved; the panel is hidden either way.
    /// </summary>
    public void SaveSettings(ControlSettings settings)
    {
        if (GlobalState.SelectedSlot.HasValue)
        {
            uint slotId = GlobalState.SelectedSlot.Value;
            for (int i = 0; i < this.robots.Count; i++)
            {
                if (this.robots[i].Id == slotId)
                {
                    this.robots[i].Controls = settings;
                }
            }
            this.RequestFactory.Create<IOperationRequest3, ControlProfile>(new ControlProfile(slotId, settings)).Execute();
        }
        this.HideSettings();
    }

    public void HideSettings()
    {
        this.view.HideSettingsMenu();
    }
}
