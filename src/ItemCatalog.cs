using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// The control settings of the garage's robots. The settings panel registers its view here and is
/// shown with a slot's settings; a confirmed choice is saved for that slot and the panel is hidden.
/// </summary>
internal sealed class ItemCatalog
{
    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    private Mothership.RobotSettingsView view;
    private FasterList<ItemData2> robots = new FasterList<ItemData2>();
    private uint? shownSlot;

    public void AddView(Mothership.RobotSettingsView settingsView)
    {
        this.view = settingsView;
        settingsView.InitialiseControlDropDownSettings(new string[] { ControlType.CameraControl.ToString(), ControlType.KeyboardControl.ToString() });
    }

    public void ShowSettings(uint slotId)
    {
        this.shownSlot = slotId;
        for (int i = 0; i < this.robots.Count; i++)
        {
            if (this.robots[i].Id == slotId)
            {
                this.view.ShowSettingsMenu(this.robots[i].Controls ?? new ControlSettings());
            }
        }
    }

    public void SetItems(FasterList<ItemData2> items)
    {
        this.robots = items;
    }

    /// <summary>
    /// Unless the panel was shown for a slot nothing is saved; the panel is hidden either way.
    /// </summary>
    public void SaveSettings(ControlSettings settings)
    {
        if (this.shownSlot.HasValue)
        {
            uint slotId = this.shownSlot.Value;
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
