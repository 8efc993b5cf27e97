/*
 * Supplies one clan avatar texture to a data-driven view. SetClanView picks the mode and target
 * clan that the next WaitForService call uses. WaitForService clears the avatar and, for your own
 * or another clan, sends a service request, stores the returned clan name and starts loading that
 * clan's avatar. For no clan it succeeds at once. The texture arrives later through the avatar
 * observer and is kept only when its name matches the stored clan name, after which the
 * clan-changed handlers are raised. Clan info events also start an avatar load.
 */
using System;
using System.Collections;
using Mothership;
using SocialServiceLayer;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class ClanViewPresenter : ObservableDataSource, IDisposable
{
    private event Action _onClanChanged;

    private string _clanName;
    private Texture2D _clanAvatar;
    private readonly ServiceContext _serviceFactory;
    private readonly EventDispatcher4 _eventDispatcher;
    private ImageLoader _imageLoader;
    private AvatarObserverHub _avatarObserver;
    private string _clanToView = string.Empty;
    private ClanViewMode _viewMode = ClanViewMode.NoClan;

    public ClanViewPresenter(ServiceContext serviceFactory, EventDispatcher4 eventDispatcher, ImageLoader imageLoader, AvatarObserverHub avatarObserver)
    {
        _serviceFactory = serviceFactory;
        _eventDispatcher = eventDispatcher;
        _imageLoader = imageLoader;
        _avatarObserver = avatarObserver;
        _avatarObserver.AddAction(OnAvatarLoaded);
        _eventDispatcher.AddListener<ClanInfoEvent, ClanInfo>(OnClanInfoChanged, null);
    }

    public void AddClanChangedHandler(Action handler)
    {
        _onClanChanged += handler;
    }

    public void RemoveClanChangedHandler(Action handler)
    {
        _onClanChanged -= handler;
    }

    public override int GetCount(int index)
    {
        if (index == 0)
        {
            // Index 0 holds one item once an avatar has arrived; every other index is always
            // empty.
            return _clanAvatar != null ? 1 : 0;
        }
        return 0;
    }

    public void Dispose()
    {
        // Unregisters the avatar callback, then disposes the event dispatcher that was passed to
        // the constructor.
        _avatarObserver.RemoveAction(OnAvatarLoaded);
        _eventDispatcher.Dispose();
    }

    private void OnAvatarLoaded(ref AvatarLoadedEvent evt)
    {
        // The name check drops avatars loaded for any clan other than the one last returned by the
        // service.
        if (evt.avatarType == ClanAction.ClanAvatar && evt.avatarName == _clanName)
        {
            _clanAvatar = evt.texture;
            SafeEvent.SafeRaise(_onClanChanged);
        }
    }

    private void OnClanInfoChanged(ClanInfo clanInfo)
    {
        // This only starts a load; the texture reaches OnAvatarLoaded later and is kept only if
        // its name equals _clanName.
        _imageLoader.StartLoadImage(ClanAction.ClanAvatar, clanInfo.ClanName);
    }

    public void SetClanView(ClanViewMode viewMode, string clanName)
    {
        _viewMode = viewMode;
        // Nothing is requested here; the new mode and name take effect on the next WaitForService
        // call.
        _clanToView = clanName;
    }

    public override T GetData<T>(int index, int subIndex)
    {
        ValidateIndex(index, subIndex);
        T data = default(T);
        // Only Texture2D requests get data; any other T, or a failed conversion, yields
        // default(T).
        if (typeof(T) == typeof(Texture2D))
        {
            try
            {
                data = (T)Convert.ChangeType(_clanAvatar, typeof(T));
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
        // Clearing first makes GetCount report 0 until the newly requested clan's avatar arrives.
        _clanAvatar = null;
        // The modes are tested in separate ifs; a value outside the three handled modes calls
        // neither callback.
        if (_viewMode == ClanViewMode.YourClan)
        {
            ISaveRequest request = _serviceFactory.Create<ISaveRequest>();
            request.SetAnswer(new ServiceAnswer<ClanDataAnswer>(answer =>
            {
                _clanName = answer.clanInfo.ClanName;
                _imageLoader.LoadTexture(ClanAction.ClanAvatar, answer.clanInfo.ClanName);
                // Success is reported before the texture loads; the avatar turns up later via
                // OnAvatarLoaded.
                onSuccess();
            }, behaviour => onFailure(behaviour))).Execute();
        }
        if (_viewMode == ClanViewMode.AnotherClan)
        {
            AnotherClanInfoRequest request = _serviceFactory.Create<AnotherClanInfoRequest>();
            request.Inject(_clanToView);
            request.SetAnswer(new ServiceAnswer<ClanDataAnswer>(answer =>
            {
                _clanName = answer.clanInfo.ClanName;
                _imageLoader.LoadTexture(ClanAction.ClanAvatar, answer.clanInfo.ClanName);
                onSuccess();
            }, behaviour => onFailure(behaviour))).Execute();
        }
        if (_viewMode == ClanViewMode.NoClan)
        {
            onSuccess();
        }
    }

    /// <summary>
    /// Coroutine form: it yields each frame until either callback fires. A failure is logged and
    /// still ends the wait, so the caller cannot tell it apart from success.
    /// </summary>
    public override IEnumerator WaitForService()
    {
        bool done = false;
        WaitForService(() => done = true, behaviour =>
        {
            Utility.Console.Log(StringLookup.Lookup(1458706926) + GetType().Name);
            done = true;
        });
        while (!done)
        {
            yield return null;
        }
    }
}
