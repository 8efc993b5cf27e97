/// <summary>
/// Registers chat moderation commands once dependencies are injected, and shows dialogs for
/// sanctions and name notifications received from event records. The commands are mute, indefinite
/// mute, suspend, indefinite suspend, warn and note, plus an admin command that sends a validated
/// name for a user. Each sanction handler parses its parameters and refuses to target the local
/// user. It then writes a confirmation line through ChatLog.ShowError and calls SendPunishment,
/// whose answer returns to OnPunishmentSucceeded or OnPunishmentFailed. Handlers return false on
/// malformed input and true once they have acted, including when they only show an error. The two
/// event subscriptions are disposed in OnFrameworkDestroyed, and derived classes supply
/// PrepareSuspension.
/// </summary>
internal abstract class ModerationCommandBase : global::Svelto.IoC.IInitialize, global::Svelto.Context.IWaitForFrameworkDestruction
{
	/// <summary>
	/// Record from ChatEvents that holds the sanction subscription; it is disposed and cleared in
	/// OnFrameworkDestroyed.
	/// </summary>
	private global::EventDispatcher4 punishmentSubscription;

	/// <summary>
	/// Record from MessageObservers that holds the NameTriple subscription; it is released the same
	/// way as the sanction record.
	/// </summary>
	private global::EventDispatcher4 nameSubscription;

	/// <summary>
	/// Hook for derived classes, called from OnPunishmentReceived as soon as a suspension arrives
	/// and before its dialog is built.
	/// </summary>
	public abstract void PrepareSuspension();

	/// <summary>
	/// Every injected property is filled by the Svelto IoC container before OnDependenciesInjected
	/// runs; the private getters leave reading to this class.
	/// </summary>
	[global::Svelto.IoC.InjectAttribute]
	internal global::CommandRouter CommandRegistry
	{
		private get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	internal global::SocialChatPresenter ChatLog
	{
		private get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	internal global::ChatPreferences RequestFactory
	{
		private get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	internal global::ChatEventBus ChatEvents
	{
		private get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	internal global::ServiceContext ServiceRequests
	{
		private get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	internal global::ChatServiceProvider MessageObservers
	{
		private get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	internal global::InfoDialogComponent DialogPresenter
	{
		private get;
		set;
	}

	/// <summary>
	/// Unlike the other injected properties, this getter is not private.
	/// </summary>
	[global::Svelto.IoC.InjectAttribute]
	internal global::Svelto.Command.ICommandFactory CommandFactory
	{
		get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	internal global::Svelto.Context.IContextNotifer ContextNotifier
	{
		private get;
		set;
	}

	/// <summary>
	/// Used only by CheckConnection to show and hide the loading indicator around its request.
	/// </summary>
	[global::Svelto.IoC.InjectAttribute]
	internal global::LoadingScreenController Coroutines
	{
		private get;
		set;
	}

	/// <summary>
	/// Runs after injection, so CommandRegistry, ChatEvents and MessageObservers are set here.
	/// Every registration passes a name key, an access level, a help key and a handler. The
	/// trailing integers are 0 and int.MaxValue for all commands except the name command, which
	/// uses 2 and 2.
	/// </summary>
	void global::Svelto.IoC.IInitialize.OnDependenciesInjected()
	{
		// Mute, indefinite mute, warn and note are registered at Moderator access; the two suspend
		// commands and the name command need Admin.
		this.CommandRegistry.Register(global::StringLookup.Lookup(1458735144), global::CommandRouter.RegisteredCommand.CommandAccess.Moderator, global::StringLookup.Lookup(1458735142), new global::System.Func<string, bool>(this.OnMuteCommand), 0, 2147483647);
		this.CommandRegistry.Register(global::StringLookup.Lookup(1458736031), global::CommandRouter.RegisteredCommand.CommandAccess.Moderator, global::StringLookup.Lookup(1458736015), new global::System.Func<string, bool>(this.OnIndefiniteMuteCommand), 0, 2147483647);
		this.CommandRegistry.Register(global::StringLookup.Lookup(1458736107), global::CommandRouter.RegisteredCommand.CommandAccess.Admin, global::StringLookup.Lookup(1458736089), new global::System.Func<string, bool>(this.OnSuspendCommand), 0, 2147483647);
		this.CommandRegistry.Register(global::StringLookup.Lookup(1458735885), global::CommandRouter.RegisteredCommand.CommandAccess.Admin, global::StringLookup.Lookup(1458735997), new global::System.Func<string, bool>(this.OnIndefiniteSuspendCommand), 0, 2147483647);
		this.CommandRegistry.Register(global::StringLookup.Lookup(1458735975), global::CommandRouter.RegisteredCommand.CommandAccess.Moderator, global::StringLookup.Lookup(1458735952), new global::System.Func<string, bool>(this.OnWarnCommand), 0, 2147483647);
		this.CommandRegistry.Register(global::StringLookup.Lookup(1458735792), global::CommandRouter.RegisteredCommand.CommandAccess.Moderator, global::StringLookup.Lookup(1458735789), new global::System.Func<string, bool>(this.OnNoteCommand), 0, 2147483647);
		// The first token is the target user and the rest is the requested name. Success is
		// reported through OnNameRequestSucceeded, and failures through the inline handler below.
		this.CommandRegistry.Register(global::StringLookup.Lookup(1458735755), global::CommandRouter.RegisteredCommand.CommandAccess.Admin, global::StringLookup.Lookup(1458735866), delegate(string commandParameters)
		{
			string username;
			string text;
			global::CommandRouter.SplitFirstToken(commandParameters, out username, out text);
			// Both validation failures show the same localized error and return true, the same
			// value as on success.
			if (!global::System.Text.RegularExpressions.Regex.IsMatch(text, global::StringLookup.Lookup(1458736456)))
			{
				this.ChatLog.ShowError(global::Localization.Get(global::StringLookup.Lookup(1458736319), true));
				return true;
			}
			// A name that matches the pattern but has 17 or more characters is still rejected
			// here.
			if (text.Length > 16)
			{
				this.ChatLog.ShowError(global::Localization.Get(global::StringLookup.Lookup(1458736319), true));
				return true;
			}
			// The triple holds the target user, the requested name and the issuing user's own
			// name.
			global::NameTriple nameTriple = new global::NameTriple(username, text, global::Authentication.User.Instance().Username);
			global::IPhotonOperation2 operation = this.ServiceRequests.Create<global::IPhotonOperation2>();
			operation.Inject(nameTriple);
			operation.SetAnswer(new global::Svelto.ServiceLayer.ServiceAnswer(new global::System.Action(this.OnNameRequestSucceeded), delegate(global::Svelto.ServiceLayer.ServiceBehaviour t)
			{
				// Error code 1 goes to the generic error reporter. Any other code is cast to
				// SocialReason, and the member name is used as the localization key for the dialog
				// text.
				if (t.errorCode == 1)
				{
					global::ErrorReporter.pdf(t);
				}
				else
				{
					string msg = global::Localization.Get(((global::SocialReason)t.errorCode).ToString(), true);
					global::DialogOptions dialogInfo = new global::DialogOptions(t.errorTitle, msg);
					global::ErrorReporter.pdg(dialogInfo, null, true);
				}
			}));
			// The handler returns true whatever the outcome; the result reaches the user only
			// through the answer callbacks.
			operation.Execute();
			return true;
		}, 2, 2);
		// The record is kept in a field so OnFrameworkDestroyed can dispose it.
		this.punishmentSubscription = this.ChatEvents.GetRecord();
		// Sanction events arrive as LogEntry values and are handled by OnPunishmentReceived.
		this.punishmentSubscription.Subscribe<global::ISanctionEventHandler, global::LogEntry>(new global::System.Action<global::LogEntry>(this.OnPunishmentReceived), null);
		this.nameSubscription = this.MessageObservers.GetRecord();
		this.nameSubscription.Subscribe<global::ClanRenamedEvent, global::NameTriple>(new global::System.Action<global::NameTriple>(this.OnNameNotification), null);
	}

	/// <summary>
	/// Coroutine that wraps a bool request from RequestFactory in a task and waits for it. Show and
	/// hide callbacks for the loading screen use one key. The request's bool result is not passed
	/// back to the caller.
	/// </summary>
	public global::System.Collections.IEnumerator CheckConnection()
	{
		global::IBoolResultRequest connectionRequest = this.RequestFactory.Create<global::IBoolResultRequest>();
		global::TaskService<bool> connectionTask = new global::TaskService<bool>(connectionRequest);
		yield return new global::TaskWaitSequence(connectionTask, () => this.Coroutines.Show(global::StringLookup.Lookup(1458735318), false), () => this.Coroutines.Hide(global::StringLookup.Lookup(1458735318))).GetEnumerator();
	}

	/// <summary>
	/// Each subscription is disposed once and then nulled, so a repeated call does nothing.
	/// </summary>
	void global::Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		if (this.punishmentSubscription != null)
		{
			this.punishmentSubscription.Dispose();
			this.punishmentSubscription = null;
		}
		if (this.nameSubscription != null)
		{
			this.nameSubscription.Dispose();
			this.nameSubscription = null;
		}
	}

	/// <summary>
	/// Parses "user [reason][separator minutes]". If the text starting one character after the last
	/// separator is an integer, it is the duration and the text before the separator is the reason.
	/// Otherwise the whole remainder is the reason and the duration stays 1. Blank input or a blank
	/// user returns false.
	/// </summary>
	private bool OnMuteCommand(string commandParameters)
	{
		if (global::StringExtensions.IsBlank(commandParameters))
		{
			return false;
		}
		string username;
		string textToParse;
		global::CommandRouter.SplitFirstToken(commandParameters, out username, out textToParse);
		if (global::StringExtensions.IsBlank(username))
		{
			return false;
		}
		if (this.IsOwnUsername(username))
		{
			this.ChatLog.ShowError(global::StringLookup.Lookup(1458735824));
			return true;
		}
		// arg stays null when nothing follows the user, which selects the fixed no-reason suffix
		// below; the duration defaults to 1.
		string arg = null;
		int num = 1;
		if (!global::StringExtensions.IsBlank(textToParse))
		{
			int num2 = textToParse.LastIndexOf(global::StringLookup.Lookup(1458735671), global::System.StringComparison.Ordinal);
			// Computed before the -1 check: with no separator, num2 + 1 is 0 and value is the
			// whole remainder, but the condition below still fails on num2.
			string value = textToParse.Substring(num2 + 1);
			// int.TryParse sets num to 0 when parsing fails, which is why the else branch resets
			// it to 1.
			if (num2 != -1 && int.TryParse(value, out num))
			{
				// A zero or negative duration shows an error and counts as handled rather than
				// malformed.
				if (num < 1)
				{
					this.ChatLog.ShowError(global::StringLookup.Lookup(1458735663));
					return true;
				}
				arg = textToParse.Substring(0, num2);
			}
			else
			{
				num = 1;
				arg = textToParse;
			}
			// An empty reason is only accepted with a duration of exactly 1; any longer duration
			// needs a reason.
			if (num > 1 && global::StringExtensions.IsBlank(arg))
			{
				return false;
			}
			int num3;
			// A reason that is itself a whole number is rejected. For example, remainder "30" with
			// no separator becomes reason "30" and returns false.
			if (int.TryParse(arg, out num3))
			{
				return false;
			}
		}
		// The confirmation shows the user and the duration, then either the reason or a fixed
		// no-reason fragment.
		string str = string.Format(global::StringLookup.Lookup(1458735622), username, num);
		if (arg != null)
		{
			str += string.Format(global::StringLookup.Lookup(1458735706), arg);
		}
		else
		{
			str += global::StringLookup.Lookup(1458735682);
		}
		this.ChatLog.ShowError(str);
		// Sent as a timed mute, with num as the minute count and indefinitely false.
		this.SendPunishment(username, new global::LogEntry(global::LogSource.Mute, arg), num, false);
		return true;
	}

	/// <summary>
	/// Takes the whole parameter string as the username and sends no reason. Any separator makes
	/// the input malformed, so no duration can be given. The sanction is sent with 0 minutes and
	/// indefinitely true.
	/// </summary>
	private bool OnIndefiniteMuteCommand(string commandParameters)
	{
		if (global::StringExtensions.IsBlank(commandParameters))
		{
			return false;
		}
		string text = commandParameters;
		if (text.Contains(global::StringLookup.Lookup(1458735671)))
		{
			return false;
		}
		this.ChatLog.ShowError(global::StringLookup.Lookup(1458736559) + text);
		this.SendPunishment(text, new global::LogEntry(global::LogSource.Mute, string.Empty), 0, true);
		return true;
	}

	/// <summary>
	/// Parsing matches OnMuteCommand, with two differences: a reason is required, and a missing
	/// duration becomes -1 instead of 1.
	/// </summary>
	private bool OnSuspendCommand(string commandParameters)
	{
		if (global::StringExtensions.IsBlank(commandParameters))
		{
			return false;
		}
		string username;
		string textToParse;
		global::CommandRouter.SplitFirstToken(commandParameters, out username, out textToParse);
		if (global::StringExtensions.IsBlank(username))
		{
			return false;
		}
		if (this.IsOwnUsername(username))
		{
			this.ChatLog.ShowError(global::StringLookup.Lookup(1458735824));
			return true;
		}
		// Unlike mute, an empty remainder is malformed here, because the reason cannot be left
		// out.
		if (global::StringExtensions.IsBlank(textToParse))
		{
			return false;
		}
		string text;
		int num;
		int num2 = textToParse.LastIndexOf(global::StringLookup.Lookup(1458735671), global::System.StringComparison.Ordinal);
		string value = textToParse.Substring(num2 + 1);
		if (num2 != -1 && int.TryParse(value, out num))
		{
			if (num < 1)
			{
				this.ChatLog.ShowError(global::StringLookup.Lookup(1458736528));
				return true;
			}
			text = textToParse.Substring(0, num2);
		}
		else
		{
			// -1 means no duration was given. It selects a separate fixed fragment in the
			// confirmation and is passed to SendPunishment unchanged, with indefinitely false.
			num = -1;
			text = textToParse;
		}
		// Checked after both branches, so a separator with only a number after it and nothing
		// before it is malformed.
		if (global::StringExtensions.IsBlank(text))
		{
			return false;
		}
		int num3;
		if (int.TryParse(text, out num3))
		{
			return false;
		}
		string text2 = string.Format(global::StringLookup.Lookup(1458736619), username);
		// For example, with duration 60 the minute fragment is formatted with 60, while -1 takes
		// the fixed fragment instead.
		if (num < 0)
		{
			text2 += global::StringLookup.Lookup(1458736606);
		}
		else
		{
			text2 += string.Format(global::StringLookup.Lookup(1458736579), num);
		}
		text2 += string.Format(global::StringLookup.Lookup(1458735706), text);
		this.ChatLog.ShowError(text2);
		this.SendPunishment(username, new global::LogEntry(global::LogSource.Suspension, text), num, false);
		return true;
	}

	/// <summary>
	/// Compares case-insensitively under the invariant culture, so "Bob" and "bob" match; the
	/// current user's name is read on every call.
	/// </summary>
	private bool IsOwnUsername(string username)
	{
		return global::Authentication.User.Instance().Username.Equals(username, global::System.StringComparison.InvariantCultureIgnoreCase);
	}

	/// <summary>
	/// Same shape as OnIndefiniteMuteCommand, but it sends a Suspension entry with an empty reason,
	/// 0 minutes and indefinitely true.
	/// </summary>
	private bool OnIndefiniteSuspendCommand(string commandParameters)
	{
		if (global::StringExtensions.IsBlank(commandParameters))
		{
			return false;
		}
		string text = commandParameters;
		if (text.Contains(global::StringLookup.Lookup(1458735671)))
		{
			return false;
		}
		this.ChatLog.ShowError(global::StringLookup.Lookup(1458736425) + text);
		this.SendPunishment(text, new global::LogEntry(global::LogSource.Suspension, string.Empty), 0, true);
		return true;
	}

	/// <summary>
	/// Requires both a user and a message; the message becomes the warning text and is sent with 0
	/// minutes.
	/// </summary>
	private bool OnWarnCommand(string commandParameters)
	{
		string username;
		string text;
		global::CommandRouter.SplitFirstToken(commandParameters, out username, out text);
		if (global::StringExtensions.IsBlank(username) || global::StringExtensions.IsBlank(text))
		{
			return false;
		}
		if (this.IsOwnUsername(username))
		{
			this.ChatLog.ShowError(global::StringLookup.Lookup(1458735824));
			return true;
		}
		this.ChatLog.ShowError(global::StringLookup.Lookup(1458736412) + username + global::StringLookup.Lookup(1458736397) + text + global::StringLookup.Lookup(1458736496));
		this.SendPunishment(username, new global::LogEntry(global::LogSource.Warning, text), 0, false);
		return true;
	}

	/// <summary>
	/// Same parsing as OnWarnCommand; the text is stored as a Note entry for the user, with 0
	/// minutes.
	/// </summary>
	private bool OnNoteCommand(string commandParameters)
	{
		string username;
		string text;
		global::CommandRouter.SplitFirstToken(commandParameters, out username, out text);
		if (global::StringExtensions.IsBlank(username) || global::StringExtensions.IsBlank(text))
		{
			return false;
		}
		if (this.IsOwnUsername(username))
		{
			this.ChatLog.ShowError(global::StringLookup.Lookup(1458735824));
			return true;
		}
		this.ChatLog.ShowError(global::StringLookup.Lookup(1458736488) + text + global::StringLookup.Lookup(1458736476) + username);
		this.SendPunishment(username, new global::LogEntry(global::LogSource.Note, text), 0, false);
		return true;
	}

	/// <summary>
	/// Success callback for the name command; it writes a fixed message to the chat log.
	/// </summary>
	private void OnNameRequestSucceeded()
	{
		this.ChatLog.ShowError(global::StringLookup.Lookup(1458736277));
	}

	/// <summary>
	/// Packs the target, the LogEntry, the minute count and the indefinite flag into RoomInfoData
	/// and executes an IRoomEntryRequest with it. Callers pass 0 minutes for warnings, notes and
	/// indefinite sanctions, and -1 for a suspension without a duration.
	/// </summary>
	private void SendPunishment(string username, global::LogEntry punishment, int minutes, bool indefinitely)
	{
		global::RoomInfoData token = new global::RoomInfoData
		{
			aifs = username, 
			aift = punishment, 
			aifu = minutes, 
			aifv = indefinitely
		};
		// The success lambda captures username and punishment; failures go straight to
		// OnPunishmentFailed with the service behaviour.
		this.RequestFactory.Create<global::IRoomEntryRequest, global::RoomInfoData>(token).SetAnswer(new global::Svelto.ServiceLayer.ServiceAnswer(delegate
		{
			this.OnPunishmentSucceeded(username, punishment);
		}, new global::System.Action<global::Svelto.ServiceLayer.ServiceBehaviour>(this.OnPunishmentFailed))).Execute();
	}

	/// <summary>
	/// Casts the error code to ChatReasonCode. Every reason except the unexpected-error code is
	/// shown from the string table under the enum member's name. Unexpected errors go to the
	/// generic error reporter.
	/// </summary>
	private void OnPunishmentFailed(global::Svelto.ServiceLayer.ServiceBehaviour behaviour)
	{
		global::ChatReasonCode chatReasonCode = (global::ChatReasonCode)behaviour.errorCode;
		if (chatReasonCode != global::ChatReasonCode.STR_CHAT_REASON_UNEXPECTED_ERROR)
		{
			this.ChatLog.ShowError(global::StringTableBase<global::StringTable>.Instance.GetString(chatReasonCode.ToString()));
			return;
		}
		global::ErrorReporter.pdf(behaviour);
	}

	/// <summary>
	/// Writes one fixed confirmation line to the chat log.
	/// </summary>
	private void OnPunishmentSucceeded(string username, global::LogEntry punishment)
	{
		this.ChatLog.ShowError(global::StringLookup.Lookup(1458736370));
	}

	/// <summary>
	/// Shows a dialog for a sanction received by the local player. Warnings and mutes get a button
	/// that acknowledges the entry through AcknowledgePunishment. A suspension calls
	/// PrepareSuspension at once, and its button quits the application. Any other source throws
	/// before a dialog is built.
	/// </summary>
	private void OnPunishmentReceived(global::LogEntry banPlayerResponseResult)
	{
		// When present, Code carries the remaining minutes; a null Code leaves the duration part
		// out of the body.
		int? minutesLeft = banPlayerResponseResult.Code;
		string msg;
		string button;
		string title;
		global::System.Action otherAction;
		switch (banPlayerResponseResult.Source)
		{
		case global::LogSource.Warning:
			msg = global::StringLookup.Lookup(1458736351);
			button = global::StringLookup.Lookup(1458736334);
			title = global::StringLookup.Lookup(1458736181);
			otherAction = delegate
			{
				this.AcknowledgePunishment(banPlayerResponseResult);
			};
			break;
		case global::LogSource.Mute:
			msg = global::StringLookup.Lookup(1458736157);
			button = global::StringLookup.Lookup(1458736334);
			title = global::StringLookup.Lookup(1458736143);
			otherAction = delegate
			{
				this.AcknowledgePunishment(banPlayerResponseResult);
			};
			break;
		case global::LogSource.Suspension:
			msg = global::StringLookup.Lookup(1458736246);
			button = global::StringLookup.Lookup(1458736218);
			title = global::StringLookup.Lookup(1458736200);
			otherAction = new global::System.Action(global::UnityEngine.Application.Quit);
			this.PrepareSuspension();
			break;
		default:
			throw new global::System.Exception(global::StringLookup.Lookup(1458737077));
		}
		// The body is the localized title, a newline, the reason substituted into a template and,
		// when known, the minutes substituted into a second template.
		global::System.Text.StringBuilder stringBuilder = new global::System.Text.StringBuilder();
		stringBuilder.Append(global::StringTableBase<global::StringTable>.Instance.GetString(title));
		stringBuilder.Append('\n');
		stringBuilder.Append(global::StringTableBase<global::StringTable>.Instance.GetReplaceString(global::StringLookup.Lookup(1458737048), global::StringLookup.Lookup(1458737032), banPlayerResponseResult.Message));
		if (minutesLeft.HasValue)
		{
			stringBuilder.Append(' ');
			stringBuilder.Append(global::StringTableBase<global::StringTable>.Instance.GetReplaceString(global::StringLookup.Lookup(1458737145), global::StringLookup.Lookup(1458737113), banPlayerResponseResult.Code.Value.ToString()));
		}
		// msg and button still hold string-table keys at this point and are resolved here. The
		// resolved msg goes into the first DialogOptions argument, the position where the name
		// command's failure path passes a title.
		msg = global::StringTableBase<global::StringTable>.Instance.GetString(msg);
		button = global::StringTableBase<global::StringTable>.Instance.GetString(button);
		global::ErrorReporter.pdg(new global::DialogOptions(msg, stringBuilder.ToString(), button, otherAction), null, false);
	}

	/// <summary>
	/// Replaces a placeholder in a localized template with the triple's Tertiary value. The dialog
	/// title uses the same lookup key as the warning dialog's message.
	/// </summary>
	private void OnNameNotification(global::NameTriple clanPlayerInfo)
	{
		string text = global::Localization.Get(global::StringLookup.Lookup(1458737096), true).Replace(global::StringLookup.Lookup(1458736939), clanPlayerInfo.Tertiary);
		global::DialogOptions dialogInfo = new global::DialogOptions(global::Localization.Get(global::StringLookup.Lookup(1458736351), true), text);
		this.DialogPresenter.Show(dialogInfo);
	}

	/// <summary>
	/// Sends the received LogEntry back through an ILoginRequest; no answer is attached to it.
	/// </summary>
	private void AcknowledgePunishment(global::LogEntry punishment)
	{
		this.RequestFactory.Create<global::ILoginRequest, global::LogEntry>(punishment).Execute();
	}
}
