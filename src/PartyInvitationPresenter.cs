/*
 * Drives the party invitation dialog: it reacts to dispatched messages and shortcut keys, sets the
 * inviter's name and avatar, and sends accept or decline back through the view. SetDialog must
 * hand it the view before messages or shortcuts arrive, because the message, shortcut and avatar
 * paths all write to that view. For an inviter with a player avatar, it stores the name in
 * propWatchKey and asks InviteService for the texture. The AvatarLoadedEvent observer, registered
 * after injection, applies that texture only when the name still matches. OnFrameworkDestroyed
 * removes the observer.
 */
using System;
using Fabric;
using Mothership.GUI.Party;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Observer;
using UnityEngine;

/// <summary>
/// PartyInvitationDialogプレゼンター.
/// </summary>
internal sealed class PartyInvitationPresenter : IInitialize, IUseCommandDispatcher, IWaitForFrameworkDestruction
{
    [Inject]
    internal AvatarCatalogService Settings { private get; set; }
    [Inject]
    internal GuiScreenService InputService { private get; set; }
    [Inject]
    internal ImageLoader InviteService { private get; set; }
    [Inject]
    internal AvatarObserverHub ObserverService { private get; set; }

    private string propWatchKey;
    private PartyInvitationDialogView partyInvitationDialogView;
    private PresetAvatarMap presetAvatarMap;

    void IInitialize.OnDependenciesInjected()
    {
        // The preset map is built once here; OnPartyInfoChanged later picks a preset texture from
        // it by number.
        presetAvatarMap = Settings.GetPresetAvatarMap();

        // Subscribes GetPropData so that textures requested through InviteService come back as
        // AvatarLoadedEvent.
        ObserverService.AddAction(new ObserverAction<AvatarLoadedEvent>(GetPropData));
    }

    private void GetPropData(ref AvatarLoadedEvent arg)
    {
        // Only party avatars for the name last requested get through. Once propWatchKey has moved
        // on to a second leader, a late texture for the first leader is dropped.
        if (ClanAction.Party == arg.avatarType && propWatchKey == arg.avatarName)
        {
            partyInvitationDialogView.SetInviterAvatar(arg.texture); // アバター設定
        }
    }

    public void OnMessageReceived(System.Object message)
    {
        // Compares exact runtime types; a message of any other type is ignored.
        if (message.GetType() == typeof(ButtonType))
        {
            var buttonType = (ButtonType)message;
            if (ButtonType.AcceptPlatoonInvite == buttonType)
            {
                AcceptInvite();
            }
            if (ButtonType.DeclinePlatoonInvite == buttonType)
            {
                DeclineInvite();
            }
        }
        else if (message.GetType() == typeof(ResourceReference))
        {
            var castmessage = (ResourceReference)message;
            OnPartyInfoChanged(castmessage.Path, castmessage.Definition);
        }
        else if (message.GetType() == typeof(FallbackSource))
        {
            // Hiding the dialog is paired with stopping the pending-request sound, and showing it
            // below is paired with starting that sound.
            partyInvitationDialogView.Hide();
            EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.GUI_Party_Request_Pending),EventAction.StopSound);
        }
        else if (message.GetType() == typeof(EmptyMarker2))
        {
            partyInvitationDialogView.Show();
            EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.GUI_Party_Request_Pending));
        }
    }
    // PartyInvitationDialogViewの登録.
    public void SetDialog(PartyInvitationDialogView partyInvitationDialogView)
    {
        this.partyInvitationDialogView = partyInvitationDialogView;
    }

    // パーティ参加画面。
    public void HandleShortCut()
    {
        // Shortcut keys are checked only in the three modes listed; any other mode ignores them.
        ShortCutMode shortCutMode = InputService.GetShortCutMode();

        // 短縮キーが有効のとき判定する.
        if (shortCutMode == ShortCutMode.AllShortCuts ||
            shortCutMode == ShortCutMode.OnlyGUINoSwitching ||
            shortCutMode == ShortCutMode.BuildShortCuts
            )
        {
            // 参加
            if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458744436)))
            {
                // Accept is tested first, so if both buttons go down in the same frame, only
                // accept is sent.
                AcceptInvite();
            }
            // 拒否
            else if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458744410)))
            {
                DeclineInvite();
            }
        }
    }

    // 参加.
    internal void AcceptInvite()
    {
        // The view dispatches true for accept and false for decline; this method does not hide the
        // dialog itself.
        partyInvitationDialogView.DispatchMessage(new FlagHolder(true));
    }
    // 拒否.
    internal void DeclineInvite()
    {
        partyInvitationDialogView.DispatchMessage(new FlagHolder(false));
    }

    private void OnPartyInfoChanged(string leaderPlayerName, FlagCountMessage leaderPlayerUserInfoItem) 
    {
        // IsEnabled selects a downloaded player avatar. Otherwise Amount is passed to the preset
        // map, so Amount 3 asks it for texture 3.
        if (leaderPlayerUserInfoItem.IsEnabled)
        {
            propWatchKey = leaderPlayerName;
            // The key is set before the request so that the event it triggers passes the name
            // check in GetPropData.
            InviteService.LoadTexture(ClanAction.Party, leaderPlayerName);
        }
        else // プレイヤーアバターではないとき
        {
            partyInvitationDialogView.SetInviterAvatar(presetAvatarMap.GetAvatarTexture(leaderPlayerUserInfoItem.Amount));
        }
        // The name is set in both cases, while a player avatar may arrive later through
        // GetPropData.
        partyInvitationDialogView.SetInviterName(leaderPlayerName);
    }

    public void OnFrameworkDestroyed()
    {
        // Passes a new ObserverAction that wraps the same GetPropData method added at injection.
        ObserverService.RemoveAction(new ObserverAction<AvatarLoadedEvent>(GetPropData));
    }
}
