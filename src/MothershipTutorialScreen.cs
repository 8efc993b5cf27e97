/// <summary>
/// The tutorial screen of the garage bay: its root object, which the mothership tutorial
/// controller takes as its tutorial screen, shows and hides.
/// </summary>
internal sealed class MothershipTutorialScreen : TutorialScreenBase
{
}
