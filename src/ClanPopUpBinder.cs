/// <summary>
/// Each time a game object arrives, builds a fresh ClanPopUpController through the injected
/// container and links it both ways with the object's PopUpView. Container must be injected before
/// ReceiveGameObject runs.
/// </summary>
internal sealed class ClanPopUpBinder : IGameObjectReceiver {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    Svelto.IoC.IContainer container;

    public ClanPopUpBinder() {
    }

    [Svelto.IoC.InjectAttribute]
    internal Svelto.IoC.IContainer Container {
        private get {
            return this.container;
        }

        set {
            this.container = value;
        }
    }

    public void ReceiveGameObject(UnityEngine.GameObject a) {
        Mothership.GUI.Clan.PopUpView b = a.GetComponent<Mothership.GUI.Clan.PopUpView>();
        ClanPopUpController c = this.container.Inject<ClanPopUpController>(new ClanPopUpController());
        b.InjectController(c);
        c.SetView(b);
    }
}
