/*
 * Runs the clan invitation dialog by reacting to messages from its view, and keeps a sanitized
 * invitee name from the text entry. A button click or a submit either sends an invite request or
 * shows an error. While the text entry has focus, keyboard shortcuts are switched off, and the
 * previous mode is restored when focus leaves. On success the presenter shows a popup and asks
 * parent views to refresh. On failure it maps the server's error code to a localized message,
 * plays a sound and shows the message in the error component. Call SetView before any message
 * arrives, because every branch uses the view.
 */
using System;
using Fabric;
using Mothership.GUI.Clan;
using Mothership.GUI.Social;
using Robocraft.GUI;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ClanInvitePresenter
{
    /// <summary>
    /// SendInvite casts this to IServiceRequestFactory to create the invite request.
    /// </summary>
    [Inject]
    internal ServiceContext RequestFactory { private get; set; }

    [Inject]
    internal GuiScreenService InputService { private get; set; }

    /// <summary>
    /// Shows and hides a loading indicator under one looked-up key. SendInvite shows it, and both
    /// OnInviteSent and OnInviteFailed hide it.
    /// </summary>
    [Inject]
    internal LoadingScreenController ClanService { private get; set; }

    public void SetView(ClanInvitationView view)
    {
        this.view = view;
    }

    /// <summary>
    /// Messages that are not a GenericComponentMessage are ignored. Each case then matches the
    /// Originator or Target against looked-up component names, so a message from an unlisted
    /// component does nothing.
    /// </summary>
    public void OnMessage(object message)
    {
        if (message is GenericComponentMessage)
        {
            GenericComponentMessage genericComponentMessage = message as GenericComponentMessage;
            switch (genericComponentMessage.Message)
            {
                case MessageType.ButtonClicked:
                    // Clicking this button follows the same rule as submitting the text entry: an
                    // empty name shows the error and sends no request.
                    if (genericComponentMessage.Originator == StringLookup.Lookup(1458713033))
                    {
                        if (!string.IsNullOrEmpty(this.inviteeName))
                        {
                            this.SendInvite();
                        }
                        else
                        {
                            this.ShowInvalidQueryError();
                        }
                    }
                    else if (genericComponentMessage.Originator == StringLookup.Lookup(1458712894))
                    {
                        // This button closes the dialog by deactivating the view's GameObject.
                        this.view.gameObject.SetActive(false);
                    }
                    else if (genericComponentMessage.Originator == StringLookup.Lookup(1458712862))
                    {
                        // This button hides the success popup that OnInviteSent showed.
                        this.view.BroadcastDownGenericMessage(new GenericComponentMessage(MessageType.Hide, StringLookup.Lookup(1458712944), ClanGUIStrings.CLAN_SUCCESSFUL_INVITE_POPUP));
                    }
                    break;

                case MessageType.TextEntryChanged:
                    if (genericComponentMessage.Originator == StringLookup.Lookup(1458703112))
                    {
                        string text = genericComponentMessage.Data.UnpackData<string>();
                        // The text is passed by reference, so what gets stored is whatever the
                        // sanitizer left. If neither check accepts the text, the name is cleared,
                        // and a later submit shows the invalid-query error.
                        if (TextSanitizer.TryCleanName(ref text) || TextSanitizer.ContainsMarkerText(ref text))
                        {
                            this.inviteeName = text;
                        }
                        else
                        {
                            this.inviteeName = string.Empty;
                        }
                    }
                    break;

                case MessageType.TextEntrySubmitted:
                    if (genericComponentMessage.Originator == StringLookup.Lookup(1458703112))
                    {
                        if (!string.IsNullOrEmpty(this.inviteeName))
                        {
                            this.SendInvite();
                        }
                        else
                        {
                            this.ShowInvalidQueryError();
                        }
                    }
                    break;

                case MessageType.Show:
                    // A Show aimed at this dialog activates it and sends SetFocus to the text
                    // entry. The entry's OnFocus reply then reaches SetInputFocus.
                    if (genericComponentMessage.Target == StringLookup.Lookup(1458712944))
                    {
                        this.view.gameObject.SetActive(true);
                        this.view.BroadcastDownGenericMessage(new GenericComponentMessage(MessageType.SetFocus, StringLookup.Lookup(1458703112), string.Empty));
                    }
                    break;

                case MessageType.OnFocus:
                    if (genericComponentMessage.Originator == StringLookup.Lookup(1458703112))
                    {
                        this.SetInputFocus(true);
                    }
                    break;

                case MessageType.OnUnfocus:
                    if (genericComponentMessage.Originator == StringLookup.Lookup(1458703112))
                    {
                        this.SetInputFocus(false);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The equality guard stops repeated focus events from overwriting the saved mode with
    /// NoKeyboardInputAllowed. Example: focus, focus again, unfocus. The second focus is ignored,
    /// and the unfocus restores the mode saved by the first.
    /// </summary>
    private void SetInputFocus(bool focused)
    {
        if (focused != this.hasFocus)
        {
            this.hasFocus = focused;
            if (focused)
            {
                this.previousShortcutMode = this.InputService.GetShortCutMode();
                this.InputService.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
            }
            else
            {
                this.InputService.SetShortCutMode(this.previousShortcutMode);
            }
        }
    }

    private void ShowInvalidQueryError()
    {
        // Shares the errorData container with OnInviteFailed. The component is shown first and
        // then handed the same container through SetData.
        this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458712923)));
        this.view.BroadcastDownGenericMessage(new GenericComponentMessage(MessageType.Show, string.Empty, StringLookup.Lookup(1458712755)));
        this.view.BroadcastDownGenericMessage(new GenericComponentMessage(MessageType.SetData, StringLookup.Lookup(1458712755), string.Empty, (IGenericComponentDataContainer)this.errorData));
    }

    private void SendInvite()
    {
        // The indicator stays up until one of the two answer callbacks hides it.
        this.ClanService.Show(StringLookup.Lookup(1458702417), false);
        IOperationRequest request = ((IServiceRequestFactory)this.RequestFactory).Create<IOperationRequest>();
        request.Inject(this.inviteeName);
        // The callbacks are attached before Execute, so the response always has a handler to
        // reach.
        request.SetAnswer(new ServiceAnswer<ClanMemberEntry[]>(new Action<ClanMemberEntry[]>(this.OnInviteSent), new Action<ServiceBehaviour>(this.OnInviteFailed)));
        request.Execute();
    }

    private void OnInviteSent(ClanMemberEntry[] members)
    {
        this.ClanService.Hide(StringLookup.Lookup(1458702417));
        // The success popup is broadcast down to children. RefreshData is bubbled up so that views
        // above this one can reload.
        this.view.BroadcastDownGenericMessage(new GenericComponentMessage(MessageType.Show, StringLookup.Lookup(1458712944), ClanGUIStrings.CLAN_SUCCESSFUL_INVITE_POPUP));
        this.view.BubbleUpGenericMessage(new GenericComponentMessage(MessageType.RefreshData, StringLookup.Lookup(1458712944), StringLookup.Lookup(1458712721)));
    }

    private void OnInviteFailed(ServiceBehaviour behaviour)
    {
        // Stays true only for the error codes listed below. Any other code just hides the
        // indicator, with no sound and no message.
        bool flag = true;
        this.ClanService.Hide(StringLookup.Lookup(1458702417));
        SocialReason socialReason = (SocialReason)behaviour.errorCode;
        switch (socialReason)
        {
            case SocialReason.STR_SOCIAL_REASON_USER_DOES_NOT_EXIST:
                this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458712706)));
                break;

            case SocialReason.STR_SOCIAL_REASON_AUTO_DECLINED_FRIEND_OR_CLAN:
                this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458712792)));
                break;

            case SocialReason.STR_SOCIAL_REASON_TARGET_ALREADY_IN_CLAN:
                this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458712638)));
                break;

            case SocialReason.STR_SOCIAL_REASON_INVITE_ALREADY_SENT:
                this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458712595)));
                break;

            case SocialReason.STR_SOCIAL_REASON_CLAN_RANK_TOO_LOW:
                this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458712680)));
                break;

            case SocialReason.STR_SOCIAL_REASON_INVALID_USERNAME:
                this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458712923)));
                break;

            case SocialReason.STR_SOCIAL_REASON_USER_BLOCKED_YOU:
                // The message is fetched by the enum's name rather than a looked-up key, and a
                // placeholder in it is replaced with the invitee name.
                this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(socialReason.ToString()).Replace(StringLookup.Lookup(1458703191), this.inviteeName));
                break;

            default:
                flag = false;
                break;
        }
        if (flag)
        {
            EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[131], EventAction.PlaySound, null, this.view.gameObject);
            this.view.BroadcastDownGenericMessage(new GenericComponentMessage(MessageType.Show, string.Empty, StringLookup.Lookup(1458712755)));
            this.view.BroadcastDownGenericMessage(new GenericComponentMessage(MessageType.SetData, StringLookup.Lookup(1458712755), string.Empty, (IGenericComponentDataContainer)this.errorData));
        }
    }

    /// <summary>
    /// Null or empty means there is no valid name to send; both OnMessage branches check this
    /// before SendInvite.
    /// </summary>
    private string inviteeName;

    private ClanInvitationView view;

    /// <summary>
    /// A single container, repacked before every error display.
    /// </summary>
    private GenericDataContainer errorData = new GenericDataContainer(string.Empty);

    private bool hasFocus;

    /// <summary>
    /// Saved on focus and restored on unfocus; it is only meaningful while hasFocus is true.
    /// </summary>
    private ShortCutMode previousShortcutMode;
}
