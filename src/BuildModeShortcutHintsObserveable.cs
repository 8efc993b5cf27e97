using Svelto.Observer;

/// <summary>
/// Tells the build mode's shortcut hints to show or hide; the tutorial raises it.
/// </summary>
internal sealed class BuildModeShortcutHintsObserveable : Observable<BuildModeHintEvent>
{
}
