/*
 * Reacts to an accepted friend link by showing a localized confirm-or-cancel dialog, and runs the
 * friend status check only if the user confirms.
 */
#region Using Directives

using System;
using Robocraft.GUI;
using Svelto.IoC;

#endregion

sealed class ConfirmDialogPresenter : FriendsPresenterBase
{
    /// <summary>
    /// Set by the injection container; OnFriendAccepted calls Show on it, so injection has to
    /// happen first.
    /// </summary>
    [Inject]
    internal InfoDialogComponent DialogService {
        private get {
            return dialogService;
        }

        set {
            dialogService = value;
        }
    }

    protected override void OnFriendAccepted(string platformLink)
    {
        string title = Localization.Get(StringLookup.Lookup(1458717423), true);
        string body = Localization.Get(StringLookup.Lookup(1458717384), true);
        string confirmText = Localization.Get(StringLookup.Lookup(1458748550), true);
        string cancelText = Localization.Get(StringLookup.Lookup(1458747609), true);
        // platformLink is captured here so the check can run later, on confirm; cancel is given an
        // empty delegate and does nothing.
        Action onConfirm = delegate {
            CheckFriendStatus(platformLink);
        };
        DialogOptions options = new DialogOptions(title,
            body,
            confirmText,
            cancelText,
            onConfirm,
            delegate { });

        DialogService.Show(options);
    }

    InfoDialogComponent dialogService;
}
