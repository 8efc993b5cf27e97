/*
 * List data source of clans for a search screen. WaitForService first fetches the player's own
 * clan, then searches with the current text, open-only flag and request size. The results, minus
 * the own clan, become ClanInfo2 rows with placeholder icons, and each row's texture load is
 * started. The rows are then sorted by size. AvatarLoadedEvent notifications later swap in the
 * real icons row by row, and Dispose unsubscribes from them.
 */
using System;
using System.Collections;
using Svelto.Observer;
using Svelto.ServiceLayer;

internal sealed class ClanListController : ObservableDataSource, IDisposable
{
	private ClanInfo2[] _clans;
	private ServiceContext _serviceFactory;
	private ImageLoader _imageLoader;
	private AvatarObserverHub _avatarObserver;
	/// <summary>
	/// Starts at 11 and goes back to 11 on SetSearch. Each IncreaseRequestSize adds 20.
	/// </summary>
	private int _requestSize = 11;
	private bool _openClansOnly = true;
	private string _searchText = string.Empty;

	public ClanListController(ServiceContext serviceFactory, ImageLoader imageLoader, AvatarObserverHub avatarObserver)
	{
		_serviceFactory = serviceFactory;
		_imageLoader = imageLoader;
		_avatarObserver = avatarObserver;
		_avatarObserver.AddAction(new ObserverAction<AvatarLoadedEvent>(OnAvatarLoaded));
	}

	public override int GetCount(int section)
	{
		if (section == 0)
		{
			// Before the first load finishes, _clans is null, so the list reports zero rows.
			return _clans == null ? 0 : _clans.GetLength(0);
		}
		return 0;
	}

	private void OnAvatarLoaded(ref AvatarLoadedEvent avatar)
	{
		if (avatar.avatarType != ClanAction.Clan)
		{
			return;
		}
		if (GetCount(0) == 0)
		{
			return;
		}
		int index = 0;
		// Rows are matched by name, so the index is found when the texture arrives and is
		// unaffected by sorting. Only the first matching row is updated.
		foreach (ClanInfo2 clan in _clans)
		{
			if (clan.Name == avatar.avatarName)
			{
				clan.Icon = avatar.texture;
				RaiseItemChanged(index, 0);
				break;
			}
			index++;
		}
	}

	public void IncreaseRequestSize()
	{
		// Example: 971 becomes 991, then the next call gives 1011, which is clamped to 1000.
		_requestSize += 20;
		if (_requestSize > 1000)
		{
			_requestSize = 1000;
		}
	}

	public void SetSearch(string searchText, bool openClansOnly)
	{
		_searchText = searchText;
		_openClansOnly = openClansOnly;
		_requestSize = 11;
	}

	public override T GetData<T>(int index, int section)
	{
		if (_clans == null)
		{
			return default(T);
		}
		ValidateIndex(index, section);
		T data = default(T);
		// Only ClanInfo2 is served. Any other T, or a failed conversion, yields default(T).
		if (typeof(T) == typeof(ClanInfo2))
		{
			ClanInfo2 clan = _clans[index];
			try
			{
				data = (T)Convert.ChangeType(clan, typeof(T));
			}
			catch
			{
				data = default(T);
			}
		}
		return data;
	}

	public override void WaitForService(Action onSuccess, Action<ServiceBehaviour> onFailure)
	{
		// If either the own-clan request or the search fails, onFailure is called and _clans keeps
		// its previous contents.
		ClanInfoRequest request = _serviceFactory.Create<ClanInfoRequest>();
		request.SetAnswer(new ServiceAnswer<SocialServiceLayer.ClanInfo>(
			ownClan => SearchClans(ownClan, onSuccess, onFailure),
			behaviour => onFailure(behaviour))).Execute();
	}

	private void SearchClans(SocialServiceLayer.ClanInfo ownClan, Action onSuccess, Action<ServiceBehaviour> onFailure)
	{
		SocialServiceLayer.ClanType[] clanTypes;
		if (_openClansOnly)
		{
			// A one-element array created this way holds the enum's default value. The other
			// branch names Open and Closed explicitly.
			clanTypes = new SocialServiceLayer.ClanType[1];
		}
		else
		{
			clanTypes = new SocialServiceLayer.ClanType[] { SocialServiceLayer.ClanType.Open, SocialServiceLayer.ClanType.Closed };
		}
		ClanData2 searchData = new ClanData2(_searchText, 50, 0, _requestSize, clanTypes);
		IRequestPayload2 request = _serviceFactory.Create<IRequestPayload2>();
		request.SetAnswer(new ServiceAnswer<SocialServiceLayer.ClanInfo[]>(
			clans =>
			{
				// onSuccess runs inside OnClansLoaded, before listeners are told about the change.
				OnClansLoaded(clans, onSuccess, ownClan);
				RaiseChanged();
			},
			behaviour => onFailure(behaviour)));
		request.Inject(searchData);
		request.Execute();
	}

	private void OnClansLoaded(SocialServiceLayer.ClanInfo[] clans, Action onLoaded, SocialServiceLayer.ClanInfo ownClan)
	{
		int ownIndex = -1;
		if (ownClan != null)
		{
			for (int i = 0; i < clans.Length; i++)
			{
				// The own clan is identified by name, and only its first occurrence is removed.
				if (clans[i].ClanName == ownClan.ClanName)
				{
					ownIndex = i;
					break;
				}
			}
		}
		if (ownIndex > -1)
		{
			// Example: 5 results with the own clan at index 2. The first copy moves indexes 0–1 to
			// 0–1 and the second moves 3–4 to 2–3, leaving 4 rows.
			_clans = new ClanInfo2[clans.Length - 1];
			SocialServiceLayer.ClanInfo[] filtered = new SocialServiceLayer.ClanInfo[clans.Length - 1];
			Array.Copy(clans, 0, filtered, 0, ownIndex);
			Array.Copy(clans, ownIndex + 1, filtered, ownIndex, filtered.Length - ownIndex);
			clans = filtered;
		}
		else
		{
			_clans = new ClanInfo2[clans.Length];
		}
		for (int i = 0; i < _clans.Length; i++)
		{
			_clans[i] = new ClanInfo2();
			_clans[i].Name = clans[i].ClanName;
			_clans[i].Score = clans[i].ClanSize;
			_clans[i].Type = clans[i].ClanType;
			// The placeholder stays until OnAvatarLoaded receives the texture requested on the
			// next line.
			_clans[i].Icon = AvatarUtilities.GetPlaceholderAvatar();
			_imageLoader.LoadTexture(ClanAction.Clan, _clans[i].Name);
		}
		IComparer comparer = new Mothership.ClanSizeComparer(true);
		Array.Sort(_clans, comparer);
		onLoaded();
	}

	public void Dispose()
	{
		// A new delegate over the same instance method compares equal to the one added in the
		// constructor.
		_avatarObserver.RemoveAction(new ObserverAction<AvatarLoadedEvent>(OnAvatarLoaded));
	}
}
