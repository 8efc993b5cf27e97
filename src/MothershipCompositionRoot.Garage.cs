using Svelto.IoC;

/// <summary>
/// The garage's and build mode's part of the hub: the tool mode of build mode, the dismantle
/// dialog's controller, and the editing input's listeners that are no behaviour of the scene (the
/// undo history, the nudge, mirror, centre and centre-of-mass handlers and the paint tool), which
/// hear the editing input with the scene's build tools.
/// </summary>
internal sealed partial class MothershipCompositionRoot
{
    private static void BindGarage(IContainer container)
    {
        container.Bind<IHudController>().AsSingle<HudController>();
        container.BindSelf<CubeEditingController>();
        container.BindSelf<CentreRobotInputHandler>();
        container.BindSelf<SellDialogController>();
    }

    private void AddGarageInputListeners(IContainer container)
    {
        enginesRoot.AddComponent(container.Build<CubeRotationNotifier>());
        enginesRoot.AddComponent(container.Build<CubeEditingController>());
        enginesRoot.AddComponent(container.Build<MirrorModeController>());
        enginesRoot.AddComponent(container.Build<CentreRobotInputHandler>());
        enginesRoot.AddComponent(container.Build<CenterOfMassToggle>());
        enginesRoot.AddComponent(container.Build<PaintToolPresenter>());
    }
}
