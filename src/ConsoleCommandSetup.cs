/*
 * Registers five chat console commands with the injected CommandRouter once dependencies are
 * injected, and unregisters the same five keys when the framework is destroyed. Each handler
 * parses its argument, validates it, and then either shows a localized error through
 * SocialChatPresenter or hands the request to the channel collection or the presenter. Every
 * handler returns true unless it throws. Joining and listing channels first fetch the room list
 * through a service request built by ChatPreferences, so their work finishes later in the answer
 * callbacks.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class ConsoleCommandSetup : global::Svelto.IoC.IInitialize, global::Svelto.Context.IWaitForFrameworkDestruction
{
    /// <summary>
    /// Names a new channel may not take. The check in OnCreateChannelCommand compares the whole
    /// name to each entry, ignoring case under the invariant culture, so it does not match
    /// substrings.
    /// </summary>
    private readonly string[] _blackListNameWords = new string[] { StringLookup.Lookup(1458744837), StringLookup.Lookup(1458744959), StringLookup.Lookup(1458744936), StringLookup.Lookup(1458744933) };

    [global::Svelto.IoC.InjectAttribute]
    internal CommandRouter ConsoleRegistry { private get; set; }
    [global::Svelto.IoC.InjectAttribute]
    internal SocialChatPresenter PlayerAccounts { private get; set; }
    [global::Svelto.IoC.InjectAttribute]
    internal ChatChannelCollection Session { private get; set; }
    [global::Svelto.IoC.InjectAttribute]
    internal ChatPreferences Services { private get; set; }

    public void OnDependenciesInjected()
    {
      // Each registration pairs a lookup key, access for everyone, a localized help string, a
      // handler and two integer bounds. OnFrameworkDestroyed unregisters these same keys, so a key
      // changed here must also change there.
      ConsoleRegistry.Register(StringLookup.Lookup(1458744913), CommandRouter.RegisteredCommand.CommandAccess.Everyone, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458744908)), new global::System.Func<string, bool>(OnCreateChannelCommand), 1, 2);
      
      ConsoleRegistry.Register(StringLookup.Lookup(1458745768), CommandRouter.RegisteredCommand.CommandAccess.Everyone, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458745765)), new global::System.Func<string, bool>(OnJoinChannelCommand), 1, 2);

      ConsoleRegistry.Register(StringLookup.Lookup(1458745743), CommandRouter.RegisteredCommand.CommandAccess.Everyone, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458745851)), new global::System.Func<string, bool>(OnLeaveChannelCommand), 1, int.MaxValue);

      ConsoleRegistry.Register(StringLookup.Lookup(1458745828), CommandRouter.RegisteredCommand.CommandAccess.Everyone, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458745809)), new global::System.Func<string, bool>(OnListChannelsCommand), 0, 0);

      // The clan command is inline. It needs a clan name, then a clan channel. It then either
      // switches to the general channel on blank input or sends the text to the clan channel.
      ConsoleRegistry.Register(StringLookup.Lookup(1458745659), CommandRouter.RegisteredCommand.CommandAccess.Everyone, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458745652)), (arg) =>
      {
        // A player without a clan gets a localized error, and the command still counts as handled.
        if (PlayerAccounts.GetClanName() == null)
        {
          PlayerAccounts.ShowError(Localization.Get(StringLookup.Lookup(1458745406), true));
          return true;
        }

        if (!PlayerAccounts.HasClanChannel())
        {
          // Having a clan name but no clan channel throws instead of showing the player an error.
          throw new Exception(StringLookup.Lookup(1458745382));
        }

        // Blank input switches back to the general channel instead of sending an empty message.
        if (StringExtensions.IsBlank(arg))
        {
          PlayerAccounts.SelectGeneralChannel();
          return true;
        }

        PlayerAccounts.SendMessage(arg, null, Session.GetClanChannelOrThrow());
        return true;
      }, 0, int.MaxValue);
    }

    public void OnFrameworkDestroyed()
    {
      ConsoleRegistry.Unregister(StringLookup.Lookup(1458744913));
      ConsoleRegistry.Unregister(StringLookup.Lookup(1458745768));
      ConsoleRegistry.Unregister(StringLookup.Lookup(1458745743));
      ConsoleRegistry.Unregister(StringLookup.Lookup(1458745828));
      ConsoleRegistry.Unregister(StringLookup.Lookup(1458745659));
    }

    /// <summary>
    /// Treats the first part of the argument as the room name and the rest as an optional password.
    /// It stops at the first failed rule with a localized error, so only input that passes every
    /// check reaches CreateCustomChannel.
    /// </summary>
    private bool OnCreateChannelCommand(string arg)
    {
        string roomName, password;
        CommandRouter.SplitFirstToken(arg, out roomName, out password);
        
        foreach (string word in _blackListNameWords)
        {
          if (roomName.Equals(word, StringComparison.InvariantCultureIgnoreCase))
          {
            PlayerAccounts.ShowError(Localization.Get(StringLookup.Lookup(1458745617), true));
            return true;
          }
        }

        // The same pattern is used for the room name here and for a non-blank password further
        // down.
        if (!Regex.IsMatch(roomName, StringLookup.Lookup(1458736456)))
        {
          PlayerAccounts.ShowError(Localization.Get(StringLookup.Lookup(1458745724), true));
          return true;
        }

        // The length cap is checked after the pattern, so a name that fails the pattern gets that
        // error even if it is too long. A 16-character name passes and a 17-character name fails.
        if (roomName.Length > 16)
        {
          PlayerAccounts.ShowError(Localization.Get(StringLookup.Lookup(1458745695), true));
          return true;
        }

        // A blank password becomes null, so the channel is created without one and the pattern
        // check is skipped.
        if (StringExtensions.IsBlank(password))
        {
          password = null;
        }
        else if (!Regex.IsMatch(password, StringLookup.Lookup(1458736456)))
        {
          PlayerAccounts.ShowError(Localization.Get(StringLookup.Lookup(1458745531), true));
          return true;
        }
        
        // Creation is asynchronous and its result arrives in OnChannelCreated, so this method
        // returns before the channel exists.
        Session.CreateCustomChannel(roomName, password, new global::System.Action<SubscriptionHandler>(OnChannelCreated));
        
        return true;
    }

    /// <summary>
    /// Joining first fetches the room list. CheckRoomName then decides in the answer callback
    /// whether the name is a public room or a custom one.
    /// </summary>
    private bool OnJoinChannelCommand(string arg)
    {
        string roomName, password;
        CommandRouter.SplitFirstToken(arg, out roomName, out password);

        // As in creation, a blank password becomes null. Unlike creation, neither the name nor the
        // password is validated here.
        if (StringExtensions.IsBlank(password))
        {
          password = null;
        }

        // The lambda captures roomName and password, so CheckRoomName sees the values parsed for
        // this call. Service failures go to OnServiceError.
        Services.Create<IRequestMarker>().SetAnswer(new global::Svelto.ServiceLayer.ServiceAnswer<string[]>(answer =>
        {
          CheckRoomName(answer, roomName, password);
        }, OnServiceError)).Execute();

        return true;
    }

    /// <summary>
    /// If any listed room matches the name, ignoring case by ordinal comparison, it is joined as
    /// Public and the password is dropped. With no match, including an empty list, the name is
    /// joined as Custom with the given password. For example, a list holding an upper-case name
    /// joins that public room when the same name is typed in lower case.
    /// </summary>
    private void CheckRoomName(string[] rooms, string roomName, string password)
    {
      foreach (string room in rooms)
      {
        if (room.Equals(roomName, System.StringComparison.OrdinalIgnoreCase))
        {
          PlayerAccounts.JoinChannel(roomName, ChannelType.Public, null);
          return;
        }
      }

      PlayerAccounts.JoinChannel(roomName, ChannelType.Custom, password);
      return;
    }
    
    /// <summary>
    /// The whole argument is used as the channel name; it is not split into tokens.
    /// </summary>
    private bool OnLeaveChannelCommand(string channelName)
    {
      ChatChannel channel = Session.GetChannelByName(channelName);

      if (channel == null)
      {
        PlayerAccounts.ShowError(Localization.Get(StringLookup.Lookup(1458745510), true));
        return true;
      }

      // Only Custom and Public channels may be left. The checked type is passed to LeaveChannel
      // unchanged.
      if (channel.GetChannelType() != ChannelType.Custom && channel.GetChannelType() != ChannelType.Public)
      {
        PlayerAccounts.ShowError(Localization.Get(StringLookup.Lookup(1458745472), true));
        return true;
      }

      PlayerAccounts.LeaveChannel(channelName, channel.GetChannelType());
      return true;
    }

    private bool OnListChannelsCommand(string arg)
    {
      // The room list arrives later in ReceivedGameList; this method returns before the answer.
      Services.Create<IRequestMarker>().SetAnswer(new global::Svelto.ServiceLayer.ServiceAnswer<string[]>(ReceivedGameList, OnServiceError)).Execute();
      return true;
    }

    private void OnServiceError(global::Svelto.ServiceLayer.ServiceBehaviour behaviour)
    {
      ErrorReporter.pdf(behaviour);
    }

    /// <summary>
    /// Builds a localized heading, a newline, and the room names joined by a looked-up separator,
    /// then displays the result through ShowError.
    /// </summary>
    private void ReceivedGameList(string[] games)
    {
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.Append(Localization.Get(StringLookup.Lookup(1458745583), true));
      stringBuilder.Append('\n');
      stringBuilder.Append(string.Join(StringLookup.Lookup(1458734241), games));
      PlayerAccounts.ShowError(stringBuilder.ToString());
    }

    /// <summary>
    /// Makes the new channel current before showing the info message with the handler's key and
    /// channel type.
    /// </summary>
    private void OnChannelCreated(SubscriptionHandler handler)
    {
      PlayerAccounts.SetCurrentChannel(handler);
      PlayerAccounts.ShowInfo(Localization.Get(StringLookup.Lookup(1458745551), true), handler.Key(), handler.GetChannelType());
    }
}
