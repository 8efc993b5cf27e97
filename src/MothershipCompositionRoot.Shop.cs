using Svelto.IoC;

/// <summary>
/// The hub's shop side: the robot shop's controller under its own name, which the shop's views
/// inject, its presenter and the services that the presenter and its commands use, and the handler
/// of the purchase buttons with the overlay that it opens.
/// </summary>
internal sealed partial class MothershipCompositionRoot
{
    private static void BindShop(IContainer container)
    {
        container.BindSelf<RobotShopController>();
        container.BindSelf<RobotShopPresenter>();
        container.BindSelf<ListRefreshService>();
        container.BindSelf<CpuBudgetCalculator>();
        container.BindSelf<Mothership.RobotCostCalculator>();
        container.BindSelf<EditingInputHandler>();
        container.BindSelf<OverlayInstaller>();
    }
}
