/// <summary>
/// Anchorable UI element with Setup, Show and Hide that is linked back to a ComponentBase2.
/// </summary>
internal interface ComponentView : IAnchorableUIElement
{
    void Setup();
    void SetComponent(ComponentBase2 component);
    void Show();
    void Hide();
}
