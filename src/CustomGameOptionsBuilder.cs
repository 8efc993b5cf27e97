/*
 * Fills a custom game screen's options grid with tick boxes and sliders, each bound to a game
 * option by its enum value. Build adds every option and then repositions the grid. Each option is
 * built from a screen template, given the option's enum name as its view name, activated, moved
 * under the grid, and given a localization key. Each slider also gets a second text label
 * component on its value label, bound to the same option index.
 */
using Mothership;
using Robocraft.GUI;
using Svelto.IoC;

internal sealed class CustomGameOptionsBuilder
{
    private GuiComponentFactory _factory;
    private GameObjectPool _pool;
    private IContainer _container;

    [Inject]
    internal GuiComponentFactory Factory
    {
        get { return _factory; }
        private set { _factory = value; }
    }

    [Inject]
    internal GameObjectPool Pool
    {
        private get { return _pool; }
        set { _pool = value; }
    }

    [Inject]
    internal IContainer Container
    {
        private get { return _container; }
        set { _container = value; }
    }

    public void Build(CustomGameScreen screen, BrawlInfo data)
    {
        // Reposition runs only after every option has been parented under the grid, so the layout
        // covers all seven entries.
        AddOptions(screen, data);
        screen.OptionsListGrid.Reposition();
    }

    private void AddOptions(CustomGameScreen screen, BrawlInfo data)
    {
        // Two tick boxes are added first and then five sliders, in this order.
        AddTickBoxOption(screen, data, GameOptionKeys.OptionEnum.HealthRegenYesNo, StringLookup.Lookup(1458708088));
        AddTickBoxOption(screen, data, GameOptionKeys.OptionEnum.CaptureSegmentMemoryYesNo, StringLookup.Lookup(1458708052));
        AddSliderOption(screen, data, GameOptionKeys.OptionEnum.DamageMultiplier, StringLookup.Lookup(1458708891));
        AddSliderOption(screen, data, GameOptionKeys.OptionEnum.HealthMultiplier, StringLookup.Lookup(1458708977));
        AddSliderOption(screen, data, GameOptionKeys.OptionEnum.PowerMultiplier, StringLookup.Lookup(1458708951));
        AddSliderOption(screen, data, GameOptionKeys.OptionEnum.GameTimeValue, StringLookup.Lookup(1458708778));
        AddSliderOption(screen, data, GameOptionKeys.OptionEnum.CaptureEliminationTimeValue, StringLookup.Lookup(1458708748));
    }

    private void AddTickBoxOption(CustomGameScreen screen, BrawlInfo data, GameOptionKeys.OptionEnum option, string localizationKey)
    {
        string optionName = option.ToString();
        PlayerViewEntry entry = Factory.BuildComponent(GUIComponentType.TickBox, data, screen.TemplateOptionsTickBox, true);
        entry.component.SetViewName(optionName);
        entry.component.Activate();
        entry.view.ReparentOnly(screen.OptionsListGrid.transform);
        // The first UILocalize found in the entry's hierarchy receives the looked-up string as its
        // key.
        UILocalize localize = entry.gameObject.GetComponentInChildren<UILocalize>();
        localize.key = localizationKey;
        (entry.component as GenericTickBoxPresenter).SetIndex((int)option);
    }

    private void AddSliderOption(CustomGameScreen screen, BrawlInfo data, GameOptionKeys.OptionEnum option, string localizationKey)
    {
        string optionName = option.ToString();
        PlayerViewEntry entry = Factory.BuildComponent(GUIComponentType.Slider, data, screen.TemplateOptionsSlider, true);
        entry.component.SetViewName(optionName);
        entry.component.Activate();
        entry.view.ReparentOnly(screen.OptionsListGrid.transform);
        // The labels component is fetched before entry is reassigned, because the value label is
        // built from it later in this method.
        CustomGameOptionSliderLabels labels = entry.gameObject.GetComponentInChildren<CustomGameOptionSliderLabels>();
        UILocalize localize = entry.gameObject.GetComponentInChildren<UILocalize>();
        localize.key = localizationKey;
        (entry.component as SliderComponent).jcu((int)option);
        // A separate TextLabel component is built on the slider's ValueLabel object, so the
        // slider's current value is shown next to it.
        entry = Factory.BuildComponent(GUIComponentType.TextLabel, data, labels.ValueLabel.gameObject, false);
        // The label's view name is the option name plus a looked-up suffix, which keeps it
        // distinct from the slider's own view name.
        string labelName = optionName + StringLookup.Lookup(1458708828);
        entry.component.SetViewName(labelName);
        entry.component.Activate();
        (entry.component as TextLabelComponentController).SetDataIndex((int)option);
    }
}
