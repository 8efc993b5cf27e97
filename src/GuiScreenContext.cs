using Svelto.Observer;

/// <summary>
/// The channel of the tutorial's messages, shared by the tutorial and the popups that show them.
/// </summary>
internal sealed class GuiScreenContext : Observable<TutorialMessageData>
{
}
