/// <summary>
/// A character input listener that takes the mouse wheel: MouseInputHandler passes each frame's
/// scroll amount.
/// </summary>
internal interface IScrollInputListener : ICharacterInputListener
{
    void HandleScroll(float delta);
}
