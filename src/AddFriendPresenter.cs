/*
 * Drives the add-friend panel from generic GUI messages: it keeps the typed name, runs a friend
 * lookup when the add button is clicked or the entry is submitted, and then shows either a
 * confirmation panel or a localized error message. SetFriendView must be called before any message
 * that touches the screen arrives. Names are rejected before any request is sent when they fail
 * the text check or match the signed-in user's name. While the input field has focus, keyboard
 * shortcuts are switched off, and the earlier mode comes back on unfocus.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

using Mothership;
using Robocraft.GUI;

using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class AddFriendPresenter
{
    [Inject]
    internal ServiceContext ServiceContext { private get; set; }
    [Inject]
    internal GuiScreenService InputFocus { private get; set; }
    [Inject]
    internal LoadingScreenController UiState { private get; set; }

    /// <summary>
    /// Reused container for the error text sent to the custom message component;
    /// DisplayAddFriendResult repacks it on each call.
    /// </summary>
    private GenericDataContainer view_data = new GenericDataContainer(string.Empty);

    /// <summary>
    /// Last text reported by the input field; the sanitizer calls in RefreshFriend take it by ref
    /// and may rewrite it, and error messages insert it in place of the name marker.
    /// </summary>
    private string friend_name;
    /// <summary>
    /// Shortcut mode saved when the input gains focus and put back when it loses focus.
    /// </summary>
    private ShortCutMode existingMode;

    private AddFriendView view;

    public void SetFriendView(AddFriendView view)
    {
        this.view = view;
    }

    /// <summary>
    /// Anything that is not a GenericComponentMessage is ignored; clicks and text events are
    /// matched on Originator, while Show is matched on Target.
    /// </summary>
    public void OnGenericMessage(object message)
    {
        if (message is GenericComponentMessage)
        {
            GenericComponentMessage comp_message = message as GenericComponentMessage;
            switch (comp_message.Message)
            {
                case MessageType.ButtonClicked:
                    if (comp_message.Originator == StringKeys.ADD_FRIEND_BUTTON_NAME)
                    {
                        RefreshFriend();
                    }
                    else if (comp_message.Originator == StringKeys.CANCEL_ADD_FRIEND_BUTTON)
                    {
                        view.gameObject.SetActive(false);
                    }
                    else if (comp_message.Originator == StringKeys.ADD_FRIEND_CONFIRM_BUTTON)
                    {
                        // Confirm hides only the confirmation panel, and the add-friend screen
                        // stays open.
                        view.BroadcastDownGenericMessage(new GenericComponentMessage(MessageType.Hide, StringKeys.ADD_FRIEND_SCREEN_NAME, StringKeys.CONFIRMATION_PANEL_NAME));
                    }
                    break;

                case MessageType.TextEntryChanged:
                    if (comp_message.Originator == StringKeys.ADD_FRIEND_INPUT_NAME)
                    {
                        friend_name = comp_message.Data.UnpackData<string>();
                    }
                    break;

                case MessageType.TextEntrySubmitted:
                    if (comp_message.Originator == StringKeys.ADD_FRIEND_INPUT_NAME)
                    {
                        RefreshFriend();
                    }
                    break;

                case MessageType.Show:
                    if (comp_message.Target == StringKeys.ADD_FRIEND_SCREEN_NAME)
                    {
                        view.gameObject.SetActive(true);
                        view.BroadcastDownGenericMessage(new GenericComponentMessage(MessageType.SetFocus, StringKeys.ADD_FRIEND_INPUT_NAME, string.Empty));
                    }
                    break;

                case MessageType.OnFocus:
                    if (comp_message.Originator == StringKeys.ADD_FRIEND_INPUT_NAME)
                    {
                        // The mode is saved before it is changed so that OnUnfocus can restore it;
                        // a second OnFocus with no unfocus in between overwrites the saved mode
                        // with NoKeyboardInputAllowed.
                        existingMode = InputFocus.GetShortCutMode();
                        InputFocus.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
                    }
                    break;

                case MessageType.OnUnfocus:
                    if (comp_message.Originator == StringKeys.ADD_FRIEND_INPUT_NAME)
                    {
                        InputFocus.SetShortCutMode(existingMode);
                    }
                    break;
            }
        }
    }

    #region IMPLEMENTATION

    /// <summary>
    /// Checks the name locally, then shows the loading token and sends the lookup; both answer
    /// handlers hide that token again.
    /// </summary>
    private void RefreshFriend()
    {
        // A name is rejected only when it neither contains marker text nor can be cleaned, so a
        // name that contains marker text skips cleaning and goes straight on to the self check.
        if (!TextSanitizer.ContainsMarkerText(ref friend_name) && !TextSanitizer.TryCleanName(ref friend_name))
        {
            HandleValidationError(SocialReason.STR_SOCIAL_REASON_INVALID_USERNAME.ToString());
            return;
        }

        if (IsSelf(friend_name))
        {
            HandleValidationError(SocialReason.STR_SOCIAL_REASON_USER_IS_SELF.ToString());
            return;
        }

        UiState.Show(StringKeys.LOADING_TOKEN_ADD_FRIEND, false);
        var answer = ((IServiceRequestFactory)ServiceContext).Create<FriendLookupRequest, string>(friend_name)
            .SetAnswer(new ServiceAnswer<IList<Friend>>(HandleAddFriendSuccess, HandleAddFriendFailure));

        answer.Execute();
    }

    /// <summary>
    /// On success the confirmation panel is shown, a friends-list refresh is bubbled up to parent
    /// components, and the invite is sent to analytics; the returned list is not read.
    /// </summary>
    private void HandleAddFriendSuccess(IList<Friend> details)
    {
        UiState.Hide(StringKeys.LOADING_TOKEN_ADD_FRIEND);

        view.BroadcastDownGenericMessage(new GenericComponentMessage(MessageType.Show, StringKeys.ADD_FRIEND_SCREEN_NAME, StringKeys.CONFIRMATION_PANEL_NAME));
        view.BubbleUpGenericMessage(new GenericComponentMessage(MessageType.RefreshData, StringKeys.ADD_FRIEND_SCREEN_NAME, StringKeys.FriendsList.FRIENDS_LIST_NAME));

        AnalyticsEvents.SendEvent(DeltaDNAEventName.friendInvited);
    }

    /// <summary>
    /// The reason's enum name is the string-table key; the localized text then has its name marker
    /// replaced with the name the user typed.
    /// </summary>
    private void HandleValidationError(string reason)
    {
        string message = StringTableBase<StringTable>.Instance.GetString(reason);
        message = message.Replace(StringKeys.STR_NAME_MARKER, friend_name);

        DisplayAddFriendResult(message);
    }

    private void DisplayAddFriendResult(string message)
    {
        view_data.PackData<string>(message);

        view.BroadcastDownGenericMessage(new GenericComponentMessage(MessageType.SetData, StringKeys.customMessageComponent.COMPONENT_NAME, string.Empty, view_data));
        view.BroadcastDownGenericMessage(new GenericComponentMessage(MessageType.Show, string.Empty, StringKeys.customMessageComponent.COMPONENT_NAME));
    }

    /// <summary>
    /// The service error code is cast to a SocialReason and shown through the same path as local
    /// errors; only the unexpected-error code is also logged, with the service's title and body.
    /// </summary>
    private void HandleAddFriendFailure(ServiceBehaviour errorInfo)
    {
        UiState.Hide(StringKeys.LOADING_TOKEN_ADD_FRIEND);

        SocialReason error_code = (SocialReason)errorInfo.errorCode;

        if (error_code == SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR)
        {
            Logger.LogError(errorInfo.errorTitle, errorInfo.errorBody, null, null);
        }

        HandleValidationError(error_code.ToString());
    }

    /// <summary>
    /// The comparison ignores case, so 'Bob' matches a signed-in 'STEAM_bob' once the prefix has
    /// been stripped.
    /// </summary>
    private static bool IsSelf(string friend_name)
    {
        var trimmed_self_name = GetCurrentUsername();
        if (String.Compare(friend_name, trimmed_self_name, true) == 0)
        {
            return true;
        }
        return false;
    }

    private static string GetCurrentUsername()
    {
        var username = Authentication.User.Instance().Username;
        return GetUsernameWithoutPreamble(username);
    }

    /// <summary>
    /// Only a leading, case-sensitive STEAM_ is removed: 'STEAM_abc' gives 'abc', and 'steam_abc'
    /// is returned unchanged.
    /// </summary>
    private static string GetUsernameWithoutPreamble(string username)
    {
        const string expected_preamble = "STEAM_";
        if (username.StartsWith(expected_preamble))
        {
            return username.Substring(expected_preamble.Length);
        }
        return username;
    }

    #endregion
}
