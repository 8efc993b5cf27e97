using Svelto.IoC;

/// <summary>
/// The hub's settings side: the volumes and the language that the settings screen sets, and the
/// command invoker of the tutorial button, which starts the tutorial.
/// </summary>
internal sealed partial class MothershipCompositionRoot
{
    private static void BindSettings(IContainer container)
    {
        container.BindSelf<AudioVolumeSettings>();
        container.BindSelf<LanguageService>();
        container.BindSelf<CommandInvoker>();
    }
}
