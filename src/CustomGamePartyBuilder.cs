/*
 * Wires the custom-game party screen under a given root object to its presenters, using services
 * that the IoC container sets through the properties, so BuildPartyView must run after injection.
 * BuildPartyView connects the party view and its presenter in both directions. It then creates a
 * presenter for each team view, hands both rosters to the party presenter and gives one
 * invitable-player list to every team's invite window. Finally it wires the invitation dialog and
 * the popup menu. It also preallocates 20 pooled objects, which CreateGlassObject builds.
 */
#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 108
#pragma warning disable 162
internal sealed class CustomGamePartyBuilder {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.IoC.IContainer container;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.Context.IContextNotifer contextNotifier;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.ServiceLayer.IServiceRequestFactory serviceRequestFactory;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LoadingScreenController loadingScreen;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PartyPopupMenu popupMenu;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CustomGamePartyPresenter partyPresenter;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GameObjectPool pool;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.Factories.IGameObjectFactory gameObjectFactory;
    public CustomGamePartyBuilder() {
    }
    [Svelto.IoC.InjectAttribute]
    internal ServiceContext Services { private get; set; }
    [Svelto.IoC.InjectAttribute]
    internal ChatServiceProvider SocialEvents { private get; set; }
    [Svelto.IoC.InjectAttribute]
    internal Svelto.IoC.IContainer Container {
        private get {
            return container;
        }
        set {
            container = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    internal Svelto.Context.IContextNotifer ContextNotifier {
        private get {
            return contextNotifier;
        }
        set {
            contextNotifier = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    internal Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactory {
        private get {
            return serviceRequestFactory;
        }
        set {
            serviceRequestFactory = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    internal LoadingScreenController LoadingScreen {
        private get {
            return loadingScreen;
        }
        set {
            loadingScreen = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    internal PartyPopupMenu PopupMenu {
        private get {
            return popupMenu;
        }
        set {
            popupMenu = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    internal CustomGamePartyPresenter PartyPresenter {
        private get {
            return partyPresenter;
        }
        set {
            partyPresenter = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    internal GameObjectPool Pool {
        private get {
            return pool;
        }
        set {
            pool = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    internal Svelto.Factories.IGameObjectFactory GameObjectFactory {
        private get {
            return gameObjectFactory;
        }
        set {
            gameObjectFactory = value;
        }
    }
    public void BuildPartyView(UnityEngine.GameObject root) {
        Mothership.GUI.CustomGames.CustomGamePartyGUIView component = root.GetComponent<Mothership.GUI.CustomGames.CustomGamePartyGUIView>();
        // The party presenter is registered with the context notifier, handed to the view as
        // controller and given the view, all before the view builds its signal.
        PartyPresenter.RegisterFrameworkListener(ContextNotifier);
        component.InjectController(PartyPresenter);
        PartyPresenter.SetView(component);
        component.BuildSignal();
        Mothership.GUI.CustomGames.CustomGameTeamView[] componentsInChildren = root.GetComponentsInChildren<Mothership.GUI.CustomGames.CustomGameTeamView>();
        // There are exactly two presenter slots. A root with more than two team views throws
        // IndexOutOfRangeException in the loop, and with fewer, SetRosters receives null for the
        // missing team.
        CustomGameTeamPresenter[] array = new CustomGameTeamPresenter[2];
        ((ObjectPool<UnityEngine.GameObject>)Pool).Preallocate(StringLookup.Lookup(1458715581), 20, new System.Func<UnityEngine.GameObject>(CreateGlassObject));
        // For each team view: the presenter becomes the view's controller, the view builds its
        // signal, the container fills the presenter's dependencies, and only then is the view
        // bound.
        for (int i = 0; i < componentsInChildren.Length; i++) {
            array[i] = new CustomGameTeamPresenter();
            componentsInChildren[i].InjectController(array[i]);
            componentsInChildren[i].BuildSignalAndBubble();
            // Injection runs before BindTeamView, so the presenter's injected members are already
            // set when it binds.
            Container.Inject<CustomGameTeamPresenter>(array[i]);
            array[i].BindTeamView(componentsInChildren[i]);
        }
        PartyPresenter.SetRosters(array[0], array[1]);
        // Each team's invite window lists the clan's online players that can be invited.
        PlayerListPresenter invitable = new PlayerListPresenter(Services, ServiceRequestFactory, SocialEvents.GetRecord());
        // The same PlayerListPresenter instance backs every team's invite list and is also stored
        // on each team view, so all teams share one list.
        foreach (Mothership.GUI.CustomGames.CustomGameTeamView team in componentsInChildren) {
            // Passing true makes the search include inactive objects, so the list view is found
            // even while its invite window is inactive.
            GuiViewFactory.BindListPresenter(team.partyInviteWindow.GetComponentInChildren<Robocraft.GUI.Iteration2.GenericListView>(true).gameObject, invitable, Container.Inject(new PlatoonInviteItemFactory()));
            team.invitablePlayers = invitable;
        }
        // The invitation presenter is created and injected here, then registered as a framework
        // destruction listener so the context notifier can reach it at teardown.
        PartyInvitationPresenter invitation = Container.Inject(new PartyInvitationPresenter());
        ContextNotifier.AddFrameworkDestructionListener(invitation);
        PartyInvitationDialogView dialog = root.GetComponentInChildren<PartyInvitationDialogView>(true);
        dialog.InjectController(invitation);
        invitation.SetDialog(dialog);
        // The search includes inactive objects. The view name is set before the popup menu
        // presenter is attached and initialised with the view.
        Robocraft.GUI.GenericPopupMenuView componentInChildren = root.GetComponentInChildren<Robocraft.GUI.GenericPopupMenuView>(true);
        componentInChildren.SetViewName(StringLookup.Lookup(1458715547));
        componentInChildren.InjectController(PopupMenu);
        PopupMenu.InitializeView(componentInChildren);
    }
    /// <summary>
    /// Pool factory: each object is built inactive, so preallocated instances stay hidden until
    /// taken from the pool.
    /// </summary>
    private UnityEngine.GameObject CreateGlassObject() {
        UnityEngine.GameObject gameObject = GameObjectFactory.Build(StringLookup.Lookup(1458715647));
        gameObject.SetActive(false);
        return gameObject;
    }
}
