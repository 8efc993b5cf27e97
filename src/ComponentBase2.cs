using Robocraft.GUI;

internal interface ComponentBase2
{
    /// <summary>
    /// The view can be set directly or referred to by name; both setters exist.
    /// </summary>
    ComponentView GetView();
    string GetViewName();
    void SetViewName(string name);
    void SetPlayerData(BrawlInfo playerData);
    void SetView(ComponentView view);
    void Show();
    void Hide();
    void HandleMessage(GenericComponentMessage message);
}
