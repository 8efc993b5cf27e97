/// <summary>
/// Registers four chat commands with the injected CommandRouter once dependencies arrive, and
/// unregisters the same four keys when the framework is torn down. Two keys share the whisper
/// handler. It splits off a user name, asks the server through a chat request whether that user can
/// be messaged, and when the answer arrives it shows an error, selects that user's channel or adds
/// the message locally. The platoon and reply handlers act at once on the presenter. A second
/// command, once Inject has given it a SpawnRequest, rebuilds the owner's inactive cube preview
/// objects from a list of cube type IDs.
/// </summary>
internal sealed class ChatInputBinder : Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction {
    [Svelto.IoC.InjectAttribute]
    internal CommandRouter ChatService { private get; set; }
    [Svelto.IoC.InjectAttribute]
    internal SocialChatPresenter Console { private get; set; }
    [Svelto.IoC.InjectAttribute]
    internal ChatChannelCollection Localization { private get; set; }
    [Svelto.IoC.InjectAttribute]
    internal ChatService Party { private get; set; }
    [Svelto.IoC.InjectAttribute]
    internal ChatPreferences Requests { private get; set; }
    public void OnDependenciesInjected() {
        // Each registration pairs a lookup key with a string-table text and a handler. The first
        // two keys both route to HandleWhisperCommand, so either key whispers, and all four keys
        // must match those unregistered in OnFrameworkDestroyed.
        ChatService.Register(StringLookup.Lookup(1458767448), CommandRouter.RegisteredCommand.CommandAccess.Everyone, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458767440)), new System.Func<string, bool>(HandleWhisperCommand), 1, int.MaxValue);
        ChatService.Register(StringLookup.Lookup(1458768319), CommandRouter.RegisteredCommand.CommandAccess.Everyone, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458768297)), new System.Func<string, bool>(HandleWhisperCommand), 1, int.MaxValue);
        ChatService.Register(StringLookup.Lookup(1458768265), CommandRouter.RegisteredCommand.CommandAccess.Everyone, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458768261)), new System.Func<string, bool>(HandlePlatoonCommand), 1, int.MaxValue);
        ChatService.Register(StringLookup.Lookup(1458768366), CommandRouter.RegisteredCommand.CommandAccess.Everyone, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458768358)), new System.Func<string, bool>(HandleReplyCommand), 1, int.MaxValue);
    }
    public void OnFrameworkDestroyed() {
        // Unregisters by the same lookup keys used at registration; a key changed in one place but
        // not the other would leave a handler registered.
        ChatService.Unregister(StringLookup.Lookup(1458767448));
        ChatService.Unregister(StringLookup.Lookup(1458768319));
        ChatService.Unregister(StringLookup.Lookup(1458768265));
        ChatService.Unregister(StringLookup.Lookup(1458768366));
    }
    private bool HandleWhisperCommand(string command) {
        string userName;
        string message;
        // The first token of the command text becomes the target user name and the remainder
        // becomes the message; an empty message later only selects that user's channel.
        CommandRouter.SplitFirstToken(command, out userName, out message);
        // Whispering oneself is rejected by a case-insensitive, current-culture match against the
        // logged-in user name, and the command still counts as handled.
        if (userName.Equals(Authentication.User.Instance().Username, System.StringComparison.CurrentCultureIgnoreCase)) {
            Console.ShowError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458768323)));
            return true;
        }
        if (string.IsNullOrEmpty(userName)) {
            return false;
        }
        // The Requests property is cast to the service factory to build the permission request for
        // this user; the answer comes later, so the method returns true before anything is shown.
        IChatRequest request = ((Svelto.ServiceLayer.IServiceRequestFactory)Requests).Create<IChatRequest>();
        request.Inject(userName);
        // The lambda captures message so the answer handler can choose between selecting the
        // channel and posting text; failures go to ErrorReporter.pdf.
        request.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<ChatPermission>(new System.Action<ChatPermission>((ChatPermission permission) => {
            HandlePermissionAnswer(permission, message);
        } ), new System.Action<Svelto.ServiceLayer.ServiceBehaviour>(ErrorReporter.pdf)));
        request.Execute();
        return true;
    }
    /// <summary>
    /// Only one outcome is chosen. NotFound and Blocked show their localized errors, an empty
    /// message only selects the channel, and any other case adds the message under the user name
    /// carried by the answer.
    /// </summary>
    private void HandlePermissionAnswer(ChatPermission permission, string message) {
        if (permission.GetStatus() == ChatPermissionStatus.NotFound) {
            // global:: is needed to reach the Localization type, because the injected property
            // named Localization hides that name inside this class.
            Console.ShowError(global::Localization.Get(StringLookup.Lookup(1458714597), true));
        } else if (permission.GetStatus() == ChatPermissionStatus.Blocked) {
            Console.ShowError(global::Localization.Get(StringLookup.Lookup(1458768161), true));
        } else if (string.IsNullOrEmpty(message)) {
            Console.SelectChannelByName(permission.GetUserName());
        } else {
            Console.AddLocalMessage(permission.GetUserName(), message);
        }
    }
    /// <summary>
    /// Blank text returns false so the command is not handled; with no platoon name an error is
    /// shown and true is returned.
    /// </summary>
    private bool HandlePlatoonCommand(string message) {
        if (StringExtensions.IsBlank(message)) {
            return false;
        }
        if (Console.GetPlatoonName() == null) {
            Console.ShowError(global::Localization.Get(StringLookup.Lookup(1458768150), true));
            return true;
        }
        // Having a platoon but no current channel is treated as an invalid state and throws rather
        // than returning a result.
        if (!Console.HasCurrentChannel()) {
            throw new System.Exception(StringLookup.Lookup(1458768243));
        }
        Console.SendMessage(message, null, Localization.GetPlatoonChannelOrThrow());
        return true;
    }
    private bool HandleReplyCommand(string message) {
        if (StringExtensions.IsBlank(message)) {
            return false;
        }
        // The recipient is the pending text of the injected ChatService; when it is blank an error
        // is shown and the reply is still reported as handled.
        string recipient = Party.GetPendingText();
        if (StringExtensions.IsBlank(recipient)) {
            Console.ShowError(global::Localization.Get(StringLookup.Lookup(1458768202), true));
            return true;
        }
        Console.AddLocalMessage(recipient, message);
        return true;
    }
}
/// <summary>
/// Execute depends on Inject having run first, since every step reads _request.
/// </summary>
internal sealed class GenerateCubesCommand : Svelto.Command.IInjectableCommand<SpawnRequest>, Svelto.Command.ICommand {
    private SpawnRequest _request;
    [Svelto.IoC.InjectAttribute]
    internal Svelto.Command.ICommandFactory CommandFactory { private get; set; }
    [Svelto.IoC.InjectAttribute]
    internal ShipPrefabResolver ShipPrefabs { private get; set; }
    public void Execute() {
        int slot, index;
        UnityEngine.GameObject preview;
        // All eight owner slots are emptied first, and any object in them is destroyed, so
        // previews from an earlier request do not remain when Reset runs.
        for (slot = 0; slot < 8; slot++) {
            UnityEngine.GameObject existing = _request.Owner.GetSlot(slot);
            if (existing != null) {
                UnityEngine.Object.Destroy(existing);
            }
            _request.Owner.SetSlot(slot, null);
        }
        _request.Owner.Reset();
        // The request's Index is used as the Unity layer for every new preview.
        int layer = _request.Index;
        // One property block with a white color under a looked-up property name is built once and
        // then applied to every renderer of every preview.
        UnityEngine.MaterialPropertyBlock propertyBlock = new UnityEngine.MaterialPropertyBlock();
        propertyBlock.SetColor(StringLookup.Lookup(1458736824), UnityEngine.Color.white);
        for (index = 0; index < _request.Ids.Count; index++) {
            UnityEngine.Transform[] transforms;
            CubeTypeID cubeType;
            cubeType.ID = _request.Ids[index];
            preview = ShipPrefabs.CreateCubeObject(cubeType, false);
            // Slot positions follow the order of Ids, so the cube at Ids[2] goes into slot 2.
            _request.Owner.SetSlot(index, preview);
            preview.layer = layer;
            transforms = preview.GetComponentsInChildren<UnityEngine.Transform>();
            foreach (UnityEngine.Transform child in transforms) {
                // Children already on LayerIndex12 keep that layer. All others move to the
                // request's layer, including the root, which GetComponentsInChildren also returns.
                if (child.gameObject.layer != PhysicsLayers.LayerIndex12) {
                    child.gameObject.layer = layer;
                }
            }
            ApplyPropertyBlock(preview, propertyBlock);
            // Previews are left inactive; Execute never shows them.
            preview.SetActive(false);
        }
    }
    private void ApplyPropertyBlock(UnityEngine.GameObject target, UnityEngine.MaterialPropertyBlock propertyBlock) {
        foreach (UnityEngine.Renderer renderer in target.GetComponentsInChildren<UnityEngine.Renderer>()) {
            renderer.SetPropertyBlock(propertyBlock);
        }
    }
    /// <summary>
    /// Stores the request and returns the same instance so injection and Execute can be chained.
    /// </summary>
    public Svelto.Command.ICommand Inject(SpawnRequest request) {
        _request = request;
        return this;
    }
}
