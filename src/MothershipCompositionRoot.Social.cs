using Svelto.IoC;

/// <summary>
/// The hub's social part: the types that the friend, clan, party, chat and avatar screens inject,
/// bound to the classes that implement them, and the chat's commands.
/// </summary>
internal sealed partial class MothershipCompositionRoot
{
    private static void BindSocialServices(IContainer container)
    {
        container.BindSelf<ConsoleCommandSetup>();
        container.BindSelf<PartyGUIMediator>();
        container.BindSelf<FriendListController>();
        container.BindSelf<FriendPopupController>();
        container.BindSelf<GroupInvitePresenter>();
        container.BindSelf<ErrorLabelPresenter>();
        container.BindSelf<ClanSearchViewBinder>();
        container.BindSelf<ViewRegistryInitializer>();
    }

    /// <summary>
    /// Built once the hub is bound, before the social GUI: the chat's channel commands and the
    /// lists that the clan screen builds by name register themselves.
    /// </summary>
    private static void BuildSocial(IContainer container)
    {
        container.Build<ConsoleCommandSetup>();
        container.Build<ViewRegistryInitializer>();
    }
}
