/// <summary>
/// Collects several small client classes: a presenter that attaches a timed heal effect to a
/// player's rigidbody after a respawn, presenters for chat input and the game-mode filter, Svelto
/// ECS nodes and data holders, object pools, a Photon request, and a static splitter that cuts an
/// oversized outgoing message into chunks and rebuilds incoming ones. Injected presenters register
/// callbacks in OnDependenciesInjected or are driven by view events. The respawn presenter needs
/// SetEffectData before its first respawn event. The splitter keeps all of its state in static
/// fields, so Configure must run before any split or size check, and it drops half-received
/// messages. Timed and asynchronous work runs as TaskRunner coroutines.
/// </summary>
internal sealed class RespawnHealEffectPresenter : Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction
{
    [Svelto.IoC.Inject]
    internal global::PlayerEventHub MatchState
    {
        set;
        private get;
    }

    [Svelto.IoC.Inject]
    internal global::GameObjectPool EffectPool
    {
        set;
        private get;
    }

    [Svelto.IoC.Inject]
    internal global::TargetRegistryService TargetLocator
    {
        set;
        private get;
    }

    [Svelto.IoC.Inject]
    internal global::RigidbodyRegistry RespawnService
    {
        set;
        private get;
    }

    [Svelto.IoC.Inject]
    internal global::WeaponTargetMap HealthRepository
    {
        set;
        private get;
    }

    [Svelto.IoC.Inject]
    internal global::AiTeamService TimeSource
    {
        set;
        private get;
    }

    [Svelto.IoC.Inject]
    internal global::TargetIdIndex TeamResolver
    {
        set;
        private get;
    }

    [Svelto.IoC.Inject]
    internal global::TargetLockTracker TargetQuery
    {
        set;
        private get;
    }

    [Svelto.IoC.Inject]
    internal global::MachineLoader PlayerRegistry
    {
        set;
        private get;
    }

    [Svelto.IoC.Inject]
    internal global::DualFloatEvent EventBus
    {
        set;
        private get;
    }

    /// <summary>
    /// Holds the friendly and enemy prefabs and the end-animation length. It stays unset until
    /// SetEffectData runs, and OnRespawnCompleted reads its prefabs.
    /// </summary>
    private global::Simulation.RespawnHealEffectData effectData;

    /// <summary>
    /// Lifetime of each effect in seconds, read every frame by PlayEffect. Starts at 10 and is
    /// replaced by OnDurationChanged, so a change also affects effects already playing.
    /// </summary>
    private float effectDuration = 10f;

    void Svelto.IoC.IInitialize.OnDependenciesInjected()
    {
        // These registrations are undone in the same pairs in OnFrameworkDestroyed, so both lists
        // must be kept in step.
        this.MatchState.AddCompleted(this.OnRespawnCompleted);

        this.EventBus.AddListener(this.OnDurationChanged);
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.MatchState.RemoveCompleted(this.OnRespawnCompleted);

        this.EventBus.RemoveListener(this.OnDurationChanged);
    }

    /// <summary>
    /// Only the first float becomes the new duration. The second argument is ignored.
    /// </summary>
    private void OnDurationChanged(float duration, float unused)
    {
        this.effectDuration = duration;
    }

    /// <summary>
    /// Runs when a respawn completes. It picks a pooled effect, parents it to the respawned
    /// machine's rigidbody, sizes it, activates it and starts the PlayEffect coroutine.
    /// </summary>
    private void OnRespawnCompleted(global::LoadRequest request)
    {
        // Converts the request's player id into a machine id. The rigidbody lookup and the machine
        // lookup below are both keyed by the machine id, while the coroutine keeps the player id.
        int machineId = this.TargetLocator.GetTargetId(global::Simulation.Hardware.Weapons.TargetType.Player, request.Id);

        UnityEngine.GameObject effectInstance;

        // Players in the local player's group get the friendly prefab, and everyone else gets the
        // enemy prefab. The pool key is the prefab's name, and the second argument creates a new
        // instance through AddRecycleOnDisableForGameObject.
        if (this.TargetQuery.IsSameGroupAsLocal(global::Simulation.Hardware.Weapons.TargetType.Player, request.Id))
        {
            effectInstance = this.EffectPool.Use(((UnityEngine.Object)this.effectData.respawnHealEffectPrefab).name, () => this.EffectPool.AddRecycleOnDisableForGameObject(this.effectData.respawnHealEffectPrefab, true, true));
        }
        else
            effectInstance = this.EffectPool.Use(((UnityEngine.Object)this.effectData.respawnHealEffectEnemyPrefab).name, this.CreateEnemyEffect);

        global::UnityEngine.Transform effectTransform;
        global::UnityEngine.Animator animator;

        effectTransform = effectInstance.transform;

        global::TransformPair offsets;

        global::UnityEngine.Rigidbody rigidbody;

        rigidbody = this.RespawnService.Get(global::Simulation.Hardware.Weapons.TargetType.Player, machineId);

        // The machine's Buffer supplies the effect offsets: toOffset gives the local position, and
        // the length of fromOffset gives a uniform scale.
        offsets = this.PlayerRegistry.GetMachine(machineId).Buffer;

        // Parenting comes first, so the rotation, position and scale set next are relative to the
        // rigidbody's transform.
        effectTransform.parent = rigidbody.transform;

        effectTransform.localRotation = UnityEngine.Quaternion.identity;

        effectTransform.localPosition = offsets.toOffset;

        // For example, a fromOffset of (3,4,0) has magnitude 5, so the effect is scaled to
        // (5,5,5).
        effectTransform.localScale = UnityEngine.Vector3.one * offsets.fromOffset.magnitude;

        animator = effectInstance.GetComponent<global::UnityEngine.Animator>();

        effectInstance.SetActive(true);

        // Clears the end-animation flag on every reuse, because a pooled instance may still have
        // it set from its previous run.
        animator.SetBool(global::StringLookup.Lookup(1458825388), false);

        // The start time is taken from timeSinceLevelLoad, the same clock PlayEffect compares
        // against.
        global::TaskRunner.Instance.Run(this.PlayEffect(global::UnityEngine.Time.timeSinceLevelLoad, request.Id, effectInstance, animator));
    }

    /// <summary>
    /// Runs once per frame until the duration has passed or the player is no longer found by
    /// TeamResolver, then deactivates the effect.
    /// </summary>
    private global::System.Collections.IEnumerator PlayEffect(float startTime, int playerId, global::UnityEngine.GameObject effectInstance, global::UnityEngine.Animator animator)
    {
        // Checks two exit conditions: elapsed time reaching effectDuration, or HasTarget returning
        // false. Either one ends the loop.
        while (global::UnityEngine.Time.timeSinceLevelLoad - startTime < this.effectDuration && this.TeamResolver.HasTarget(global::Simulation.Hardware.Weapons.TargetType.Player, playerId))
        {
            // Passes the progress fraction, elapsed time divided by effectDuration and running
            // from 0 towards 1, to a Fabric audio parameter on the effect object.
            global::Fabric.EventManager.Instance.SetParameter(global::StringLookup.Lookup(1458825555), global::StringLookup.Lookup(1458825402), (global::UnityEngine.Time.timeSinceLevelLoad - startTime) / this.effectDuration, effectInstance);

            // Sets the end flag once the remaining time is shorter than endAnimationDuration. For
            // example, with a duration of 10 and an end length of 2, it turns true after 8
            // seconds, and at 8.5 seconds the progress is 0.85.
            if (global::UnityEngine.Time.timeSinceLevelLoad - startTime > this.effectDuration - this.effectData.endAnimationDuration)
            {
                animator.SetBool(global::StringLookup.Lookup(1458825388), true);
            }

            yield return null;
        }

        // Deactivation is the only step the coroutine takes to end the effect, on either exit
        // path.
        effectInstance.SetActive(false);
    }

    /// <summary>
    /// Must be called before any respawn event, since OnRespawnCompleted reads both prefabs from
    /// effectData.
    /// </summary>
    public void SetEffectData(global::Simulation.RespawnHealEffectData data)
    {
        this.effectData = data;

        // Creates 10 instances of each prefab up front under the prefab's name, which is the same
        // key OnRespawnCompleted passes to Use.
        this.EffectPool.Preallocate(((UnityEngine.Object)this.effectData.respawnHealEffectPrefab).name, 10, () => this.EffectPool.AddRecycleOnDisableForGameObject(this.effectData.respawnHealEffectPrefab, true, true));

        this.EffectPool.Preallocate(((UnityEngine.Object)this.effectData.respawnHealEffectEnemyPrefab).name, 10, () => this.EffectPool.AddRecycleOnDisableForGameObject(this.effectData.respawnHealEffectEnemyPrefab, true, true));
    }

    /// <summary>
    /// The enemy instance factory, matching the inline lambda used for the friendly prefab.
    /// </summary>
    private UnityEngine.GameObject CreateEnemyEffect()
    {
        return this.EffectPool.AddRecycleOnDisableForGameObject(this.effectData.respawnHealEffectEnemyPrefab, true, true);
    }
}

/// <summary>
/// Svelto ECS node that groups body, three-flag and movement data under one entity id.
/// </summary>
internal sealed class LobbyPlayerNode : global::Svelto.ECS.NodeWithID
{
    public global::BodyData body;

    public global::IThreeFlagsComponent linkedData;

    public global::MovementData2 movement;
}

/// <summary>
/// Stores one float per EditingInputAxis value, indexed by the enum's integer value.
/// </summary>
internal sealed class AxisValueBuffer
{
    /// <summary>
    /// The array length is the number of enum members. This assumes the members are numbered 0 to
    /// count-1, because any member whose integer value is at or above the count would index past
    /// the end.
    /// </summary>
    public float[] values = new float[System.Enum.GetValues(typeof(global::EditingInputAxis)).Length];

    public void ResetValues()
    {
        // Sets every axis back to 0 without allocating a new array.
        System.Array.Clear(this.values, 0, this.values.Length);
    }

    public void SetAxisValue(EditingInputAxis index, float value)
    {
        this.values[(int)index] = value;
    }

    /// <summary>
    /// Indexer that reads and writes the same slots as SetAxisValue.
    /// </summary>
    public float this[global::EditingInputAxis index]
    {
        get
        {
            return this.values[(int)index];
        }

        set
        {
            this.values[(int)index] = value;
        }
    }
}


internal sealed class ConnectionLinker
{
    public global::CubeGroup cubeGroup;

    public global::ColliderBoundsBuilder boundsBuilder;

    public global::HitEffectPool hitEffectPool;

    /// <summary>
    /// Forwards to the first group's ipc with the second group and the connection point. The link
    /// runs from first to second only.
    /// </summary>
    public static void ConnectWithPoint(global::CubeGroup first, global::CubeGroup second, global::ConnectionPoint point)
    {
        first.ipc(second, point);
    }

    /// <summary>
    /// Calls ipe in both directions, so each group is linked to the other.
    /// </summary>
    public static void ConnectBidirectional(global::CubeGroup first, global::CubeGroup second)
    {
        first.ipe(second);

        second.ipe(first);
    }
}

/// <summary>
/// Drives the chat input field from chat events and keys. BeginEditing and EndEditing must be
/// called in pairs, because EndEditing restores state that BeginEditing saved.
/// </summary>
internal sealed class ChatInputPresenter
{
    [Svelto.IoC.Inject]
    internal global::GuiScreenService ShortCutManager
    {
        set;
        private get;
    }

    [Svelto.IoC.Inject]
    internal global::EnabledState ChatState
    {
        set;
        private get;
    }

    private global::ChatInputView view;

    public void SetView(global::ChatInputView chatInputView)
    {
        this.view = chatInputView;
    }

    private global::ChatInputView GetView()
    {
        return this.view;
    }

    /// <summary>
    /// Applies one chat event to the view. Kinds without a case below are ignored.
    /// </summary>
    public void HandleChatEvent(global::Payload payload)
    {
        switch (payload.GetKind())
        {
            case global::Payload.ChatEventType.SetText:

                this.GetView().input.value = payload.GetValueString();

                break;

            case global::Payload.ChatEventType.Reset:

                this.GetView().input.value = string.Empty;

                break;

            case global::Payload.ChatEventType.Select:

                this.GetView().input.isSelected = true;

                break;

            case global::Payload.ChatEventType.UnSelect:

                this.GetView().input.isSelected = false;

                break;

            case global::Payload.ChatEventType.SetChatType:

                this.ApplyChannelColour(payload.AsBks());

                break;
        }
    }

    /// <summary>
    /// A null channel falls back to ChannelType.None, so there is always a colour to apply.
    /// </summary>
    internal void ApplyChannelColour(global::ChatChannel channel)
    {
        global::ChannelType channelType = ((channel != null) ? channel.GetChannelType() : global::ChannelType.None);

        UnityEngine.Color colour = global::ChatColours.GetColour(channelType);

        if (this.GetView().placeholder != null)
        {
            global::UILabel placeholderLabel = this.GetView().placeholder.placeholder;

            // Copies only the RGB of the channel colour and keeps the placeholder's own alpha, so
            // its faded look survives a channel change.
            placeholderLabel.color = new global::UnityEngine.Color(colour.r, colour.g, colour.b, placeholderLabel.color.a);
        }

        this.GetView().input.activeTextColor = colour;

        this.GetView().input.defaultColor = colour;

        this.GetView().input.caretColor = colour;

        this.GetView().input.UpdateLabel();

        // If the input is selected, it is deselected and selected again after the colour change.
        // An unselected input is left alone.
        if (this.GetView().input.isSelected)
        {
            this.GetView().input.isSelected = false;

            this.GetView().input.isSelected = true;
        }
    }

    /// <summary>
    /// Restores the text saved by the last EndEditing, limits shortcuts to Esc, and disables
    /// ChatState. The previous shortcut mode and enabled flag are kept so EndEditing can restore
    /// them.
    /// </summary>
    internal void BeginEditing()
    {
        this.GetView().Bubble(new global::Payload(global::Payload.ChatEventType.ViewToLastPosition, null));

        this.GetView().input.value = this.savedText;

        this.previousShortCutMode = this.ShortCutManager.GetShortCutMode();

        this.ShortCutManager.SetShortCutMode(ShortCutMode.OnlyEsc);

        this.wasEnabled = this.ChatState.IsEnabled;
        this.ChatState.IsEnabled = false;
    }

    private bool hadFocusLastFrame;

    /// <summary>
    /// Allows the input to open only when no input has focus now, none had focus at the previous
    /// UpdateInputFocus call, and shortcuts are not disabled.
    /// </summary>
    private bool CanActivateInput()
    {
        if (global::UICamera.inputHasFocus || (this.hadFocusLastFrame || this.ShortCutManager.AreShortCutsDisabled()))
            return false;

        return true;
    }

    /// <summary>
    /// Draft text carried from EndEditing to the next BeginEditing, so unsent text reappears.
    /// </summary>
    private string savedText;

    /// <summary>
    /// Reads key-down state, so it is meant to be called once per frame. It also records focus for
    /// the next call's CanActivateInput check.
    /// </summary>
    internal void UpdateInputFocus()
    {
        // When Tab is pressed while the input is selected, the view is asked to deselect.
        if (global::UnityEngine.Input.GetKeyDown(global::UnityEngine.KeyCode.Tab) && this.GetView().input.isSelected)
        {
            this.GetView().Bubble(new global::Payload(global::Payload.ChatEventType.Deselecting, null));
        }

        if (this.CanActivateInput())
        {
            var selecting = global::UnityEngine.Input.GetKeyDown(global::UnityEngine.KeyCode.Slash)
                            || global::UnityEngine.Input.GetKeyDown(global::UnityEngine.KeyCode.KeypadDivide);
            // Both the named button and the slash keys select the input, but only the slash keys
            // also replace its text with a looked-up string.
            if (global::PlayerInputService.GetInstance().IsButtonDownByName(global::StringLookup.Lookup(1458746786)) || selecting)
            {
                this.GetView().input.isSelected = true;

                if (selecting)
                    this.GetView().input.value = global::StringLookup.Lookup(1458746763);
            }
        }

        this.hadFocusLastFrame = global::UICamera.inputHasFocus;
    }

    private global::ShortCutMode previousShortCutMode;

    /// <summary>
    /// Saves the draft and then clears the field, and restores the shortcut mode and enabled flag
    /// that BeginEditing stored.
    /// </summary>
    internal void EndEditing()
    {
        this.savedText = this.GetView().input.value;

        this.GetView().input.value = string.Empty;

        this.ShortCutManager.SetShortCutMode(this.previousShortCutMode);

        this.ChatState.IsEnabled = this.wasEnabled;
    }

    private bool wasEnabled;

    /// <summary>
    /// A non-empty message is stripped of NGUI symbols, cleared from the field and sent upward.
    /// Empty or null text instead asks the view to remove focus.
    /// </summary>
    internal void SubmitMessage()
    {
        string message = this.GetView().input.value;

        if (!string.IsNullOrEmpty(message))
        {
            message = NGUIText.StripSymbols(message);

            this.GetView().input.value = string.Empty;

            this.GetView().Bubble(new global::Payload(global::Payload.ChatEventType.SendMessage, message));
        }
        else
        {
            this.GetView().Bubble(new global::Payload(global::Payload.ChatEventType.RemoveFocus, null));
        }
    }
}

internal sealed class NetworkMessageSplitter
{
    public NetworkMessageSplitter()
    {
    }

    /// <summary>
    /// Received chunks waiting for their siblings, keyed by message id. Each list has one slot per
    /// chunk, and a null slot marks a chunk not yet arrived.
    /// </summary>
    private static System.Collections.Generic.Dictionary<uint, global::Svelto.DataStructures.FasterList<System.Byte[]>> pendingChunks = new System.Collections.Generic.Dictionary<uint, global::Svelto.DataStructures.FasterList<System.Byte[]>>();

    /// <summary>
    /// Id handed out for each split message. It starts at 0 after Configure and is incremented
    /// before use, so the first split returns 1.
    /// </summary>
    private static System.UInt16 messageCounter = 0;

    private static System.UInt16 headerSize;

    private static System.UInt16 maxPacketSize;

    /// <summary>
    /// Sets the size limits, clears pending chunks and resets the id counter. The usable packet
    /// size is the given packet size minus NetworkMessageInfo.PAYLOAD.
    /// </summary>
    public static void Configure(System.UInt16 packetSize, System.UInt16 messageSizeLimit)
    {
        global::NetworkMessageSplitter.maxMessageSize = messageSizeLimit;

        global::NetworkMessageSplitter.headerSize = NetworkMessageInfo.HEADER_SIZE;

        global::NetworkMessageSplitter.maxPacketSize = (System.UInt16)(packetSize - NetworkMessageInfo.PAYLOAD);

        global::NetworkMessageSplitter.pendingChunks.Clear();

        global::NetworkMessageSplitter.messageCounter = 0;
    }

    private static System.UInt16 maxMessageSize;

    /// <summary>
    /// Returns true and logs an error when an incoming size exceeds the configured limit. A size
    /// equal to the limit passes.
    /// </summary>
    public static bool CheckOversized(int size, RCNetwork.Events.NetworkEvent networkEvent)
    {
        if (size > global::NetworkMessageSplitter.maxMessageSize)
        {
            global::NetworkMessageSplitter.ReportOversizedReceive(size, networkEvent);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Looks only at messages[0]. If it is longer than maxPacketSize minus headerSize, the list's
    /// contents are replaced by chunks of that size and a new message id is returned. Otherwise the
    /// list is untouched and 0 is returned.
    /// </summary>
    public static System.UInt16 SplitIntoChunks(global::Svelto.DataStructures.FasterList<System.Byte[]> messages, RCNetwork.Events.NetworkEvent networkEvent)
    {
        if (messages[0].Length > (global::NetworkMessageSplitter.maxPacketSize - global::NetworkMessageSplitter.headerSize))
        {
            System.Byte[] source = messages[0];

            int remaining = source.Length;

            global::NetworkMessageSplitter.ReportOversizedSend(remaining, networkEvent);

            messages.FastClear();

            int chunkSize;

            chunkSize = (global::NetworkMessageSplitter.maxPacketSize - global::NetworkMessageSplitter.headerSize);

            int offset;

            offset = 0;

            int index;

            // Worked example: with maxPacketSize 1000 and headerSize 100 the chunk size is 900, so
            // a 2000-byte message gives 2000/900+1 = 3 chunks.
            int chunkCount = remaining / (global::NetworkMessageSplitter.maxPacketSize - global::NetworkMessageSplitter.headerSize) + 1;

            for (index = 0; index < chunkCount; index++)
            {
                System.Byte[] chunk = new System.Byte[chunkSize];

                System.Array.Copy(source, offset, chunk, 0, chunkSize);

                messages.Add(chunk);

                remaining -= chunkSize;

                offset += chunkSize;

                // The last chunk shrinks to whatever is left. In the 2000-byte example the chunks
                // are 900, 900 and 200 bytes, at offsets 0, 900 and 1800.
                chunkSize = System.Math.Min(chunkSize, remaining);
            }

            global::NetworkMessageSplitter.messageCounter++;

            return global::NetworkMessageSplitter.messageCounter;
        }

        return 0;
    }

    /// <summary>
    /// Logs the user name, the size and the network event through Logger.srx for an oversized
    /// outgoing message.
    /// </summary>
    private static void ReportOversizedSend(int size, RCNetwork.Events.NetworkEvent networkEvent)
    {
        global::Logger.srx(global::StringLookup.Lookup(1458799556), FastConcatUtility.FastConcat(global::Authentication.User.Instance().Username, global::StringLookup.Lookup(1458799395), size.ToString(), global::StringLookup.Lookup(1458799390), networkEvent.ToString()), null, null);
    }

    private static void ReportOversizedReceive(int size, RCNetwork.Events.NetworkEvent networkEvent)
    {
        global::Logger.LogError(global::StringLookup.Lookup(1458799373), FastConcatUtility.FastConcat(global::Authentication.User.Instance().Username, global::StringLookup.Lookup(1458799395), size.ToString(), global::StringLookup.Lookup(1458799390), networkEvent.ToString()), null, null);
    }

    /// <summary>
    /// Returns the full message once every chunk has arrived and null until then. A message with a
    /// chunkCount of 0 or 1 is returned as given, with no buffering.
    /// </summary>
    public static System.Byte[] ReassembleChunk(uint messageId, System.UInt16 chunkIndex, System.UInt16 chunkCount, System.Byte[] data)
    {
        if (chunkCount > 1)
        {
            // An out-of-range index or null data is rejected without touching the pending table.
            if (chunkIndex >= chunkCount || data == null)
            {
                return null;
            }

            global::Svelto.DataStructures.FasterList<System.Byte[]> chunks;

            if (!global::NetworkMessageSplitter.pendingChunks.TryGetValue(messageId, out chunks))
            {
                // The first chunk seen for an id creates the slot list, filled with chunkCount
                // nulls so chunks can arrive in any order.
                global::NetworkMessageSplitter.pendingChunks[messageId] = chunks = new global::Svelto.DataStructures.FasterList<System.Byte[]>((int)chunkCount);

                for (int i = 0; i < chunkCount; i++)
                {
                    chunks.Add(null);
                }
            }

            // A later chunk that gives a different chunkCount for the same id is rejected, and the
            // stored slots are kept.
            if (chunks.Count != (int)chunkCount)
            {
                return null;
            }

            // A repeated index overwrites the earlier data for that slot.
            chunks[(int)chunkIndex] = data;

            int totalLength = global::NetworkMessageSplitter.GetTotalLength(chunks);

            // A non-zero total means every slot is filled. The entry is removed before joining, so
            // the id can be reused.
            if (totalLength != 0)
            {
                global::NetworkMessageSplitter.pendingChunks.Remove(messageId);

                return global::NetworkMessageSplitter.JoinChunks(chunks, totalLength);
            }

            return null;
        }
        else
            return data;
    }

    /// <summary>
    /// Copies the chunks end to end in index order into one array of the precomputed length.
    /// </summary>
    private static System.Byte[] JoinChunks(global::Svelto.DataStructures.FasterList<System.Byte[]> chunks, int totalLength)
    {
        System.Byte[] result = new System.Byte[totalLength];

        int offset = 0;

        int index;

        int count = chunks.Count;

        for (index = 0; index < count; index++)
        {
            System.Byte[] chunk = chunks[index];

            System.Array.Copy(chunk, 0, result, offset, chunk.Length);

            offset += chunk.Length;
        }

        return result;
    }

    /// <summary>
    /// Sums the chunk lengths, returning 0 as soon as any slot is still null.
    /// </summary>
    private static int GetTotalLength(global::Svelto.DataStructures.FasterList<System.Byte[]> chunks)
    {
        int total = 0;

        int index;

        int count = chunks.Count;

        for (index = 0; index < count; index++)
        {
            if (chunks[index] != null)
            {
                total += chunks[index].Length;
            }
            else
                return 0;
        }

        return total;
    }
}

internal sealed class ObservableWatcher : global::Svelto.Observer.Observer
{
    /// <summary>
    /// Passes the observable straight to the Svelto Observer base constructor.
    /// </summary>
    public ObservableWatcher(global::Svelto.Observer.Observable observable) : base(observable)
    {
    }
}


/// <summary>
/// Svelto ECS node that groups a client entity's components under one entity id. The field names
/// are kept as they stand.
/// </summary>
internal sealed class ClientEntityNode : global::Svelto.ECS.NodeWithID
{
    public global::PositionComponent Movement;

    public global::chp State;

    public global::IPositionRotation Health;

    public global::WeaponConfig Ammo;

    public global::ICameraShakeSource CameraShake;

    public global::ShotStats ShotStats;

    public global::CameraDataNode CameraData;

    public global::MachineEvents MachineEvents;

    public global::IItemHolder ItemHolder;

    public global::Emitter Emitter;

    public global::HitEvents Effects;

    public global::AmmoContainer AmmoContainer;

    public global::HealthData2 Audio;

    public global::AmmoData Network;
}


internal sealed class PopupFadeController
{
    [Svelto.IoC.Inject]
    internal global::ScreenNavigator PopupView
    {
        set;
        private get;
    }

    [Svelto.IoC.Inject]
    internal global::LoadingScreenController FaderService
    {
        set;
        private get;
    }

    /// <summary>
    /// Shows the fader under a looked-up key with 0.96f. HidePopup must use the same key to remove
    /// it.
    /// </summary>
    public void ShowPopup()
    {
        this.FaderService.Show(global::StringLookup.Lookup(1458719344), 0.96f);
    }

    public void HidePopup()
    {
        this.FaderService.Hide(global::StringLookup.Lookup(1458719344));
    }
}

internal sealed class GameModePresenter
{
    [Svelto.IoC.Inject]
    internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
    {
        set;
        private get;
    }

    [Svelto.IoC.Inject]
    internal global::GameModeObservable GameModeDispatcher
    {
        set;
        private get;
    }

    internal void SetFilterView(GameModeChoiceFilterView value)
    {
        this.filterView = value;
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private global::GameModeChoiceFilterView filterView;

    private global::GameModeChoiceFilterView GetFilterView()
    {
        return this.filterView;
    }

    public void ShowFilter(GameModeChoiceFilterView view)
    {
        this.SetFilterView(view);

        this.LoadGameModes();
    }

    private global::BrawlInfo gameModesLoader;

    /// <summary>
    /// Replaces any earlier loader with a new one and starts its Initialize as a coroutine.
    /// PopulateModes later reads from whichever loader is current.
    /// </summary>
    public void LoadGameModes()
    {
        this.gameModesLoader = new global::GameModeMapsLoader(this.RequestFactory);

        global::TaskRunner.Instance.Run(this.gameModesLoader.Initialize());
    }

    /// <summary>
    /// Routes filter events to a restart, a mode selection or the drop-down availability check.
    /// Other codes are ignored.
    /// </summary>
    public void HandleFilterEvent(global::StatusInfo statusInfo)
    {
        switch (statusInfo.Code())
        {
            case global::StatusInfo.ResultCode.Restart:

                global::TaskRunner.Instance.Run(this.PopulateModes);

                break;

            case global::StatusInfo.ResultCode.GameModeSelectEventMessage:

                this.SelectGameMode(statusInfo.GetDetailText());

                break;

            case global::StatusInfo.ResultCode.DropDownAvailable:

                this.UpdateDropDownAvailability(statusInfo.GetDetailText());

                break;
        }
    }

    private void UpdateDropDownAvailability(string ownerName)
    {
        // The drop-down is enabled only when the current user's name compares equal to the given
        // owner name.
        if (global::Authentication.User.Instance().Username.CompareTo(ownerName) == 0)
        {
            this.GetFilterView().SetDropDownAvailable(true);
        }
        else
        {
            this.GetFilterView().SetDropDownAvailable(false);
        }
    }

    internal void DispatchSelectedMode()
    {
        // The popup's current data holds a GameModeType, and it is sent by its enum name with
        // ChooseGameMode.
        GameModeType mode = (GameModeType)this.GetFilterView().popupList.data;

        this.GetFilterView().Dispatch(global::StatusInfo.ResultCode.ChooseGameMode, mode.ToString());
    }

    /// <summary>
    /// Waits for the loader to initialise again, then rebuilds the popup with one localised label
    /// per mode. Modes without a case keep the default label.
    /// </summary>
    private System.Collections.IEnumerator PopulateModes()
    {
        yield return this.gameModesLoader.Initialize();

        this.GetFilterView().popupList.Clear();

        for (int index = 0; index < this.gameModesLoader.GetCount(0); index++)
        {
            GameModeType mode = this.gameModesLoader.GetData<GameModeType>(index, 0);

            string label = global::StringLookup.Lookup(1458756405);

            switch (mode)
            {
                case GameModeType.Normal:

                    label = global::StringTableBase<global::StringTable>.Instance.GetString(global::StringLookup.Lookup(1458756381));

                    break;

                case GameModeType.SuddenDeath:

                    label = global::StringTableBase<global::StringTable>.Instance.GetString(global::StringLookup.Lookup(1458756465));

                    break;

                case GameModeType.Pit:

                    label = global::StringTableBase<global::StringTable>.Instance.GetString(global::StringLookup.Lookup(1458756424));

                    break;

                case GameModeType.TeamDeathmatch:

                    label = global::StringTableBase<global::StringTable>.Instance.GetString(global::StringLookup.Lookup(1458756271));

                    break;
            }

            this.GetFilterView().popupList.AddItem(label, mode);
        }

        // After the list is rebuilt, the label is matched to the mode of the current session on
        // the server.
        yield return this.SyncSelectedMode();
    }

    private System.Collections.IEnumerator SyncSelectedMode()
    {
        global::CustomGameSessionRequest request = this.RequestFactory.Create<global::CustomGameSessionRequest>();

        // Clears the request's cache, so the session is fetched fresh rather than taken from an
        // earlier answer.
        request.ClearCache();

        global::TaskService<global::GameSessionSnapshot> task = new global::TaskService<global::GameSessionSnapshot>(request);

        yield return task;

        if (task.succeeded)
        {
            if (task.result.session != null)
            {
                global::RoomInfo room = task.result.session;

                // The session stores the mode as its enum name. Enum.Parse throws if the stored
                // name is not a GameModeType member.
                string modeName = room.properties[global::StringLookup.Lookup(1458756347)];

                GameModeType mode = (GameModeType)System.Enum.Parse(typeof(GameModeType), modeName);

                this.GameModeDispatcher.Dispatch(ref mode);

                for (int index = 0; index < this.GetFilterView().popupList.items.Count; index++)
                {
                    object itemData = this.GetFilterView().popupList.itemData[index];

                    string itemName = ((GameModeType)itemData).ToString();

                    if (modeName.CompareTo(itemName) == 0)
                    {
                        this.GetFilterView().popupListLabel.text = this.GetFilterView().popupList.items[index];
                    }
                }
            }
            else
            {
                this.GetFilterView().popupListLabel.text = this.GetFilterView().popupList.items[0];
            }
        }
    }

    /// <summary>
    /// Parses the name, dispatches the mode, and sets the label to the matching item. Since the
    /// loop does not stop early, the last match wins.
    /// </summary>
    private void SelectGameMode(string modeName)
    {
        global::Utility.Console.Log(global::StringLookup.Lookup(1458756328) + modeName);

        GameModeType mode = (GameModeType)System.Enum.Parse(typeof(GameModeType), modeName);

        this.GameModeDispatcher.Dispatch(ref mode);

        int index;

        for (index = 0; index < this.GetFilterView().popupList.items.Count; index++)
        {
            object itemData = this.GetFilterView().popupList.itemData[index];

            string itemName = ((GameModeType)itemData).ToString();

            if (modeName.CompareTo(itemName) == 0)
            {
                this.GetFilterView().popupListLabel.text = this.GetFilterView().popupList.items[index];
            }
        }
    }
}

internal sealed class ChatEventListener : global::EventHubBase<global::ChatServiceLayer.Photon.ChatEventCode>
{
    /// <summary>
    /// Passes the observer and the shared state's store, serialised as JSON, to the event hub base.
    /// </summary>
    public ChatEventListener(global::ChatEventObserver observer) : base(observer, global::SharedState.GetInstance().GetStoreAsJson())
    {
    }
}


internal sealed class EmpLocatorPool : global::ObjectPool<global::Simulation.EmpTargetingLocatorMonoBehaviour>
{
    /// <summary>
    /// Both Recycle overloads run the base pool logic first and then deactivate the instance's
    /// GameObject.
    /// </summary>
    public override void Recycle(global::Simulation.EmpTargetingLocatorMonoBehaviour instance, int ID)
    {
        base.Recycle(instance, ID);

        instance.gameObject.SetActive(false);
    }

    public override void Recycle(global::Simulation.EmpTargetingLocatorMonoBehaviour instance, string key)
    {
        base.Recycle(instance, key);

        instance.gameObject.SetActive(false);
    }
}

internal struct ProfileData
{
    /// <summary>
    /// Copies the two strings and two byte arrays into the fields. The arrays are stored by
    /// reference.
    /// </summary>
    public ProfileData(System.String name, System.Byte[] firstData, System.Byte[] secondData, System.String label)
    {
        this.name = name;

        this.firstData = firstData;

        this.label = label;

        this.secondData = secondData;
    }

    public string name;

    public byte[] firstData;

    public byte[] secondData;

    public string label;
}

internal sealed class BoolResultRequest : global::ChatRequestBase<System.Boolean>, global::IBoolResultRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<bool>
{
    /// <summary>
    /// Base constructor arguments are two looked-up strings and 0.
    /// </summary>
    public BoolResultRequest() : base(global::StringLookup.Lookup(1458746903), global::StringLookup.Lookup(1458747593), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 15;
    }

    /// <summary>
    /// Sends the operation code from GetOperationCode with an empty parameter dictionary.
    /// </summary>
    protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
    {
        return new ExitGames.Client.Photon.OperationRequest() { Parameters = new System.Collections.Generic.Dictionary<byte, object>(), OperationCode = this.GetOperationCode() };
    }

    /// <summary>
    /// Reads parameter 28 of the response as a bool. If the key is missing, the dictionary throws,
    /// and if the value is not a bool, the cast throws.
    /// </summary>
    protected override bool ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        return (bool)((response.Parameters)[(byte)28]);
    }
}
