/*
 * Builds and serializes game data, derives per-user file paths, and routes party and network
 * events to their handlers. GameModeSnapshot and StateCodeMessage each write their fields to a
 * byte array in a fixed order, so any reader must use the same order. PartyMemberIconController
 * keeps one party slot's icon in step with party events, avatar loads and screen changes. It needs
 * SetIcon before any LoadResult event reaches it. PhotonEventRouter maps each bound listener to an
 * event code and to its type, then dispatches incoming events through those two maps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ExitGames.Client.Photon;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.ServiceLayer;
using Svelto.Ticker.Legacy;
using UnityEngine;

/// <summary>
/// Stores the roster lists it is given as references, so changes the caller makes to those lists
/// later show up in Serialize.
/// </summary>
internal sealed class GameModeSnapshot
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<TuningParameters> firstRoster;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<TuningParameters> secondRoster;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GameModeKey gameMode;

	public GameModeSnapshot(List<TuningParameters> firstRoster, List<TuningParameters> secondRoster, GameModeKey gameMode)
	{
		this.SetFirstRoster(firstRoster);
		this.SetSecondRoster(secondRoster);
		this.SetGameMode(gameMode);
	}

	public List<TuningParameters> GetFirstRoster()
	{
		return this.firstRoster;
	}

	private void SetFirstRoster(List<TuningParameters> roster)
	{
		this.firstRoster = roster;
	}

	public List<TuningParameters> GetSecondRoster()
	{
		return this.secondRoster;
	}

	private void SetSecondRoster(List<TuningParameters> roster)
	{
		this.secondRoster = roster;
	}

	public GameModeKey GetGameMode()
	{
		return this.gameMode;
	}

	private void SetGameMode(GameModeKey mode)
	{
		this.gameMode = mode;
	}

	/// <summary>
	/// Byte layout: the mode type as one byte, then the ranked, brawl and custom flags as one byte
	/// each, then the first roster, then the second.
	/// </summary>
	public byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((byte)this.GetGameMode().type);
				binaryWriter.Write(this.GetGameMode().IsRanked);
				binaryWriter.Write(this.GetGameMode().IsBrawl);
				binaryWriter.Write(this.GetGameMode().IsCustomGame);
				this.WriteFirstRoster(binaryWriter);
				this.WriteSecondRoster(binaryWriter);
				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	protected void WriteFirstRoster(BinaryWriter writer)
	{
		this.WriteRoster(writer, true, false, this.GetFirstRoster());
	}

	protected void WriteSecondRoster(BinaryWriter writer)
	{
		this.WriteRoster(writer, false, false, this.GetSecondRoster());
	}

	/// <summary>
	/// Writes a four-byte count, then for each entry: the title as a length-prefixed string, rank,
	/// locked flag, slot, token as Int32, priority, depth, the weight count, and then each weight's
	/// key byte and Int32 value. The byte fields are cast with (byte), so they only read back
	/// unchanged if they fit in 0–255. A null roster throws at roster.Count.
	/// </summary>
	protected void WriteRoster(BinaryWriter writer, bool isFirst, bool isLocal, List<TuningParameters> roster)
	{
		writer.Write(roster.Count);
		for (int i = 0; i < roster.Count; i++)
		{
			TuningParameters parameters = roster[i];
			writer.Write(parameters.GetTitle());
			writer.Write((byte)parameters.GetRank());
			writer.Write(parameters.GetLocked());
			writer.Write((byte)parameters.GetSlot());
			writer.Write(Convert.ToInt32(parameters.GetToken()));
			writer.Write((byte)parameters.GetPriority());
			writer.Write((byte)parameters.GetDepth());
			writer.Write((byte)parameters.GetWeights().Count);
			foreach (KeyValuePair<RosterStat, int> current in parameters.GetWeights())
			{
				writer.Write((byte)current.Key);
				writer.Write(Convert.ToInt32(current.Value));
			}
		}
	}
}
internal static class UserFileNaming
{
	private static string dataDirectory;

	/// <summary>
	/// Hashes the UTF-8 username with SHA-1 and appends the first four hash bytes as decimal
	/// numbers with no separators. For example, the bytes 7, 200, 15, 0 become "7200150", so the
	/// text is 4 to 12 digits long. Because there are no separators, different byte sequences can
	/// produce the same text.
	/// </summary>
	public static string GetUserFileName()
	{
		SHA1CryptoServiceProvider sHA1CryptoServiceProvider = new SHA1CryptoServiceProvider();
		string username = Authentication.User.Instance().Username;
		byte[] bytes = Encoding.UTF8.GetBytes(username);
		byte[] array = sHA1CryptoServiceProvider.ComputeHash(bytes);
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < 4; i++)
		{
			stringBuilder.Append(array[i]);
		}
		return string.Format(StringLookup.Lookup(1458804239), UserFileNaming.GetDataDirectory(), StringLookup.Lookup(1458804349) + stringBuilder + StringLookup.Lookup(1458804324));
	}

	/// <summary>
	/// Only the first call reads Application.dataPath and appends the looked-up suffix; every later
	/// call returns that cached string.
	/// </summary>
	public static string GetDataDirectory()
	{
		if (UserFileNaming.dataDirectory == null)
		{
			UserFileNaming.dataDirectory = Application.dataPath + StringLookup.Lookup(1458804310);
		}
		return UserFileNaming.dataDirectory;
	}

	/// <summary>
	/// Keeps everything from the last '/' onward, slash included. So "a/b/c.txt" becomes the data
	/// directory plus "/c.txt", and a path with no slash is appended whole.
	/// </summary>
	public static string GetDataPath(string path)
	{
		int num = path.LastIndexOf('/');
		if (num == -1)
		{
			return UserFileNaming.GetDataDirectory() + path;
		}
		return UserFileNaming.GetDataDirectory() + path.Substring(num);
	}
}
internal sealed class StateCodeMessage : MessageBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int stateCode;

	public StateCodeMessage(int stateCode)
	{
		this.SetStateCode(stateCode);
	}

	public StateCodeMessage(byte[] data) : base(data)
	{
	}

	internal int GetStateCode()
	{
		return this.stateCode;
	}

	private void SetStateCode(int code)
	{
		this.stateCode = code;
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// Convert.ToByte throws OverflowException for codes outside 0–255, so only
				// single-byte codes can be serialized.
				binaryWriter.Write(Convert.ToByte(this.GetStateCode()));
				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				// Reads only the first byte and ignores any bytes after it; an empty array throws
				// EndOfStreamException.
				this.SetStateCode(Convert.ToInt32(binaryReader.ReadByte()));
			}
		}
	}
}
internal sealed class PartyMemberIconController : PartyIconBase, IInitialize, IWaitForFrameworkDestruction
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AvatarCatalogService avatarCatalog;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GuiScreenService guiScreenService;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ImageLoader navigationService;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AvatarObserverHub partyStateObserver;

	private bool hideForOthers;

	private Mothership.GUI.Party.ISharedPartyIcon icon;

	private PresetAvatarMap presetAvatarMap;

	private string memberName = string.Empty;

	[Inject]
	internal AvatarCatalogService AvatarCatalog
	{
		private get
		{
			return this.avatarCatalog;
		}
		set
		{
			this.avatarCatalog = value;
		}
	}

	[Inject]
	internal GuiScreenService GuiScreenService
	{
		get
		{
			return this.guiScreenService;
		}
		set
		{
			this.guiScreenService = value;
		}
	}

	[Inject]
	internal ImageLoader NavigationService
	{
		private get
		{
			return this.navigationService;
		}
		set
		{
			this.navigationService = value;
		}
	}

	[Inject]
	internal AvatarObserverHub PartyStateObserver
	{
		private get
		{
			return this.partyStateObserver;
		}
		set
		{
			this.partyStateObserver = value;
		}
	}

	/// <summary>
	/// The preset map must be in place before any avatar is applied. Both subscriptions tie this
	/// instance to the screen service and the observer hub.
	/// </summary>
	void IInitialize.OnDependenciesInjected()
	{
		this.presetAvatarMap = this.AvatarCatalog.GetPresetAvatarMap();
		this.GuiScreenService.AddScreenChanged(new Action(this.RefreshVisibility));
		this.PartyStateObserver.AddAction(new ObserverAction<AvatarLoadedEvent>(this.OnAvatarLoaded));
	}

	private void OnAvatarLoaded(ref AvatarLoadedEvent avatarEvent)
	{
		// Textures are requested asynchronously, so a texture that arrives for a member who has
		// since left this slot fails the name check and is dropped. Only the ClanAction.On type is
		// accepted, which is the type ApplyAvatar requests.
		if (this.memberName == avatarEvent.avatarName && avatarEvent.avatarType == ClanAction.On)
		{
			this.icon.AssignAvatarTexture(avatarEvent.texture);
		}
	}

	public string GetMemberName()
	{
		return this.memberName;
	}

	public bool IsIconHidden()
	{
		GuiScreens guiScreens = this.GuiScreenService.GetCurrentScreen();
		// The icon is always hidden during BattleCountdown. On other screens it is hidden only
		// when the hide flag is set and this slot does not hold the logged-in user.
		return guiScreens == GuiScreens.BattleCountdown || (!(Authentication.User.Instance().Username == this.memberName) && this.hideForOthers);
	}

	private void RefreshVisibility()
	{
		// Screen-change or party events can arrive before SetIcon has run, so a missing icon is
		// skipped here instead of being dereferenced.
		if (this.icon == null)
		{
			return;
		}
		if (this.IsIconHidden())
		{
			this.icon.Disable();
		}
		else
		{
			this.icon.Enable();
		}
	}

	public void HandlePartyEvent(object partyEvent)
	{
		// The `is` test also accepts subclasses of LocalPlayerChanged, but LoadResult is matched
		// by exact type, so subclasses of LoadResult are ignored.
		if (partyEvent is LocalPlayerChanged)
		{
			LocalPlayerChanged localPlayerChanged = partyEvent as LocalPlayerChanged;
			this.hideForOthers = localPlayerChanged.ajsc;
			this.RefreshVisibility();
		}
		else if (partyEvent.GetType() == typeof(LoadResult))
		{
			LoadResult loadResult = (LoadResult)partyEvent;
			// Results for other slots leave this icon's data alone and only refresh visibility.
			// This line dereferences icon without a null check, so SetIcon must already have run.
			if (loadResult.Id == this.icon.GetPositionIndex())
			{
				this.memberName = loadResult.Name;
				// An empty name means the slot is free, so it shows the add-member state and no
				// leader mark.
				if (loadResult.Name == string.Empty)
				{
					this.icon.ChangeIconStatus(Mothership.GUI.Party.PartyIconState.AddMemberState);
					this.icon.ShowLeaderStatus(false);
				}
				else
				{
					this.ApplyAvatar(loadResult.Name, loadResult.Payload);
					this.ApplyStatus(loadResult.Status, loadResult.IsPending);
				}
				this.icon.SetPlayerName(loadResult.Name);
			}
			this.RefreshVisibility();
		}
	}

	private void ApplyAvatar(string playerName, FlagCountMessage avatarInfo)
	{
		// Enabled avatars are loaded by name, and the texture arrives later through
		// OnAvatarLoaded. Otherwise Amount selects a preset texture, which is assigned at once.
		if (avatarInfo.IsEnabled)
		{
			this.NavigationService.LoadTexture(ClanAction.On, playerName);
		}
		else
		{
			Texture2D texture = this.presetAvatarMap.GetAvatarTexture(avatarInfo.Amount);
			this.icon.AssignAvatarTexture(texture);
		}
	}

	private void ApplyStatus(PlayerQueueEntry.PlayerStatus status, bool isLeader)
	{
		// Invited maps to pending, InQueue to waiting, and InBattle to in game; any other status
		// shows the avatar. The leader mark is set afterwards in every case.
		switch (status)
		{
		case PlayerQueueEntry.PlayerStatus.Invited:
			this.icon.ChangeIconStatus(Mothership.GUI.Party.PartyIconState.MemberPendingAccept);
			break;
		default:
			this.icon.ChangeIconStatus(Mothership.GUI.Party.PartyIconState.MemberShowAvatar);
			break;
		case PlayerQueueEntry.PlayerStatus.InQueue:
			this.icon.ChangeIconStatus(Mothership.GUI.Party.PartyIconState.MemberWaitingInQueue);
			break;
		case PlayerQueueEntry.PlayerStatus.InBattle:
			this.icon.ChangeIconStatus(Mothership.GUI.Party.PartyIconState.MemberInGame);
			break;
		}
		this.icon.ShowLeaderStatus(isLeader);
	}

	public void SetIcon(Mothership.GUI.Party.ISharedPartyIcon partyIcon)
	{
		this.icon = partyIcon;
	}

	public void OnFrameworkDestroyed()
	{
		// Detaches the avatar-load handler added in OnDependenciesInjected so the hub no longer
		// calls back into this instance.
		this.PartyStateObserver.RemoveAction(new ObserverAction<AvatarLoadedEvent>(this.OnAvatarLoaded));
	}
}
internal sealed class PlayerNode5 : NodeWithID
{
	public IHealthState identity;

	public BodyData presentation;
}
/// <summary>
/// Until the stats request answers, weaponStats stays null, so derived code that reads it must
/// allow for that.
/// </summary>
internal class WeaponStatsLoader : IInitialize
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IServiceRequestFactory serviceRequestFactory;

	protected IDictionary<int, WeaponStatsData> weaponStats;

	[Inject]
	internal IServiceRequestFactory ServiceRequestFactory
	{
		private get
		{
			return this.serviceRequestFactory;
		}
		set
		{
			this.serviceRequestFactory = value;
		}
	}

	void IInitialize.OnDependenciesInjected()
	{
		this.ServiceRequestFactory.Create<IStatsRequest>().SetAnswer(new ServiceAnswer<IDictionary<int, WeaponStatsData>>(delegate(IDictionary<int, WeaponStatsData> stats)
		{
			this.weaponStats = stats;
		})).Execute();
	}
}
internal abstract class PhotonEventRouter<TEventCode> : EventListenerHub where TEventCode : struct
{
	private readonly Dictionary<TEventCode, PhotonEventListenerBase> listenersByCode = new Dictionary<TEventCode, PhotonEventListenerBase>();

	protected PhotonEventRouter(IBindingsContract bindings)
	{
		// Every bound handler must be a PhotonEventListenerBase, or construction throws. Each
		// listener's code comes from GetListenerCount() converted to the enum, so two listeners
		// that report the same value share one code and the later one wins.
		PhotonEventListenerBase listener = null;
		Dictionary<Type, IEventSource>.Enumerator enumerator = bindings.GetHandlers().GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<Type, IEventSource> keyValuePair = enumerator.Current;
			listener = keyValuePair.Value as PhotonEventListenerBase;
			if (listener == null)
			{
				throw new Exception(StringLookup.Lookup(1458730796));
			}
			TEventCode eventCode = (TEventCode)Enum.ToObject(typeof(TEventCode), listener.GetListenerCount());
			this.Register(keyValuePair.Key, eventCode, listener);
		}
	}

	internal override bool CanHandleEvent(EventData eventData)
	{
		// Codes not defined in the enum are refused with false so that another hub can try them. A
		// defined code with no registered listener throws instead. For example, if only code 3 is
		// registered, code 3 dispatches and returns true, and code 4 throws if it is defined in
		// the enum.
		if (!Enum.IsDefined(typeof(TEventCode), eventData.Code))
		{
			return false;
		}
		TEventCode eventCode = (TEventCode)Enum.ToObject(typeof(TEventCode), eventData.Code);
		if (this.listenersByCode.ContainsKey(eventCode))
		{
			this.listenersByCode[eventCode].OnEvent(eventData);
			return true;
		}
		throw new Exception(StringLookup.Lookup(1458730859) + eventCode);
	}

	internal override void NotifyListeners<TEventListener, TEventData>(TEventData eventData)
	{
		// The `as` cast yields null when the stored listener is not a WeakEventDispatcher of
		// TEventData, so Dispatch then throws NullReferenceException. An unregistered listener
		// type throws the looked-up message.
		if (base.listenersByType.ContainsKey(typeof(TEventListener)))
		{
			(base.listenersByType[typeof(TEventListener)] as WeakEventDispatcher<TEventData>).Dispatch(eventData);
			return;
		}
		throw new Exception(StringLookup.Lookup(1458730819) + typeof(TEventListener));
	}

	public PhotonEventListenerBase GetListener<TEventListener>()
	{
		// The indexer throws KeyNotFoundException when the type was never registered.
		return base.listenersByType[typeof(TEventListener)];
	}

	private void Register(Type listenerType, TEventCode eventCode, PhotonEventListenerBase listener)
	{
		// The code map is overwritten silently, but Add throws ArgumentException when the same
		// listener type is registered twice.
		this.listenersByCode[eventCode] = listener;
		base.listenersByType.Add(listenerType, listener);
	}
}
