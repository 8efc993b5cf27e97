/// <summary>
/// Chat presenter for battle mode that joins two battle chat channels, one for the whole room and
/// one for the local team, and leaves them on release. Startup reads a room id from the session
/// checksum, defers joining until the battle service reports it is initialized, and marks custom,
/// public and clan channels unloaded. Both channel names start with a looked-up prefix followed by
/// the room id. The team name appends the local group number, so the group must be read before any
/// team name is built.
/// </summary>
internal class BattleRoomGroup : SocialChatPresenter
{
    /// <summary>
    /// Set only in JoinBattleChannels, so it stays 0 until the join callback runs, and a team name
    /// built before then ends in 0.
    /// </summary>
    private int _localGroup;

    protected string _roomId;

    public BattleRoomGroup() : base(false)
    {
        this.m_chatEngineState = GameMode.Battle;
    }

    [Svelto.IoC.Inject]
    internal TargetLockTracker BattleServiceProperty { get; set; }

    [Svelto.IoC.Inject]
    internal NetworkSessionInfo IdServiceProperty { get; set; }

    protected override void OnStartupComplete()
    {
        this._roomId = this.IdServiceProperty.GetChecksum();
        // Joining waits for this callback because JoinBattleChannels needs GetLocalGroup, which
        // the battle service supplies after it is initialized.
        this.BattleServiceProperty.WhenInitialized(new System.Action(this.JoinBattleChannels));
        foreach (ChatChannel channel in this.ChatChannels)
        {
            EnableChannel(channel);
        }
    }

    protected override void OnReleaseResources()
    {
        this.LeaveBattleChannels();
        foreach (ChatChannel channel in this.ChatChannels)
        {
            // Only Custom and Public channels are marked loaded again here; clan channels,
            // unloaded at startup, keep that state.
            if (channel.GetChannelType() == ChannelType.Custom || channel.GetChannelType() == ChannelType.Public)
            {
                channel.SetLoaded(true);
            }
        }
    }

    protected override bool LoadMinimizedPreference()
    {
        return false;
    }

    protected string BuildBaseName()
    {
        return StringLookup.Lookup(1458816078) + this._roomId;
    }

    protected string BuildTeamName()
    {
        // With room id "abc" and group 2, the result is the base name ending in "abc", then the
        // separator string, then "2".
        return this.BuildBaseName() + StringLookup.Lookup(1458816957) + this._localGroup;
    }

    protected ChatChannel FindBattleParticipant()
    {
        foreach (ChatChannel channel in this.ChatChannels)
        {
            if (channel.GetChannelType() == ChannelType.Battle)
            {
                return channel;
            }
        }
        // Reached when no Battle channel has been joined, so callers must wait until
        // JoinBattleChannels has run.
        throw new System.Exception(StringLookup.Lookup(1458816950));
    }

    protected ChatChannel FindBattleTeamParticipant()
    {
        foreach (ChatChannel channel in this.ChatChannels)
        {
            if (channel.GetChannelType() == ChannelType.BattleTeam)
            {
                return channel;
            }
        }
        throw new System.Exception(StringLookup.Lookup(1458816919));
    }

    internal override void OnChannelSelected(ChatChannel channel)
    {
        BattleRoomGroup.EnableChannel(channel);
        base.OnChannelSelected(channel);
    }

    private static void EnableChannel(ChatChannel channel)
    {
        if (channel.GetChannelType() == ChannelType.Custom || channel.GetChannelType() == ChannelType.Public || channel.GetChannelType() == ChannelType.Clan)
        {
            channel.SetLoaded(false);
        }
    }

    private void JoinBattleChannels()
    {
        this._localGroup = this.BattleServiceProperty.GetLocalGroup();
        base.JoinChannel(this.BuildBaseName(), ChannelType.Battle, null);
        base.JoinChannel(this.BuildTeamName(), ChannelType.BattleTeam, null);
    }

    private void LeaveBattleChannels()
    {
        // Each leave is guarded by a lookup, so release still works when the join callback never
        // ran. The names are rebuilt from the current fields and must match those used when
        // joining.
        if (this.ChatChannels.GetChannelByType(ChannelType.Battle) != null)
        {
            base.LeaveChannel(this.BuildBaseName(), ChannelType.Battle);
        }
        if (this.ChatChannels.GetChannelByType(ChannelType.BattleTeam) != null)
        {
            base.LeaveChannel(this.BuildTeamName(), ChannelType.BattleTeam);
        }
    }
}
