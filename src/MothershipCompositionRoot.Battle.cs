using Svelto.IoC;

/// <summary>
/// The hub's bindings for the ways into a battle that the hub starts itself: the test drive and
/// practice against bots.
/// </summary>
internal sealed partial class MothershipCompositionRoot
{
    private static void BindBattleServices(IContainer container)
    {
        container.BindSelf<PlayerIdSource>();
        container.Bind<SeasonRequestFactory>().AsSingle<ServiceRelationFactory>();
    }
}
