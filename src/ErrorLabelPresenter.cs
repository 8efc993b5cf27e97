/// <summary>
/// Builds a text label from the create-clan view's error label template through the injected
/// factory. It then gives the label a looked-up view name, activates it and moves its view under
/// the template's parent.
/// </summary>
internal sealed class ErrorLabelPresenter {
    [Svelto.IoC.Inject]
    internal GuiComponentFactory LabelFactory { get; private set; }
    public void ShowErrorLabel(Mothership.CreateClanView view) {
        PlayerViewEntry entry = LabelFactory.BuildComponent(Robocraft.GUI.GUIComponentType.TextLabel, null, view.errorLabelTemplate, true);
        entry.component.SetViewName(StringLookup.Lookup(1458708324));
        entry.component.Activate();
        entry.view.ReparentOnly(view.errorLabelTemplate.transform.parent);
    }
}
