/// <summary>
/// Shows queued dialogs one at a time. Static flags and texts let any code queue a disconnect,
/// reconnect, error, notice or custom message without an instance, and an instance shows them
/// through the injected dialog component. ShowNextPopup picks the highest queued kind, sets
/// popupShowing, and passes a close callback that clears it, so IsIdle turns true again only after
/// the player dismisses the dialog. ShowNextPopup does not read popupShowing itself; IsIdle exposes
/// it to callers.
/// </summary>
internal sealed class PopupPresenter {
    private InfoDialogComponent popups;
    /// <summary>
    /// The pending state is static and shared by every instance, while popupShowing belongs to each
    /// instance.
    /// </summary>
    private static bool disconnectedPending;
    private static bool reconnectPending;
    private static bool errorPending;
    private static bool noticePending;
    private static string pendingTitle;
    private static string pendingMessage;
    /// <summary>
    /// True from the moment a dialog is shown until that dialog's close callback runs.
    /// </summary>
    private bool popupShowing;
    public PopupPresenter() {
    }
    [Svelto.IoC.InjectAttribute]
    public InfoDialogComponent Popups {
        private get {
            return this.popups;
        }
        set {
            this.popups = value;
        }
    }
    private static bool IsDisconnectedPending() {
        return PopupPresenter.disconnectedPending;
    }
    public static void SetDisconnectedPending(bool pending) {
        PopupPresenter.disconnectedPending = pending;
    }
    private static bool IsReconnectPending() {
        return PopupPresenter.reconnectPending;
    }
    public static void SetReconnectPending(bool pending) {
        PopupPresenter.reconnectPending = pending;
    }
    private static bool IsErrorPending() {
        return PopupPresenter.errorPending;
    }
    public static void SetErrorPending(bool pending) {
        PopupPresenter.errorPending = pending;
    }
    private static bool IsNoticePending() {
        return PopupPresenter.noticePending;
    }
    public static void SetNoticePending(bool pending) {
        PopupPresenter.noticePending = pending;
    }
    private static string GetPendingTitle() {
        return PopupPresenter.pendingTitle;
    }
    public static void SetPendingTitle(string title) {
        PopupPresenter.pendingTitle = title;
    }
    private static string GetPendingMessage() {
        return PopupPresenter.pendingMessage;
    }
    public static void SetPendingMessage(string message) {
        PopupPresenter.pendingMessage = message;
    }
    public bool IsIdle() {
        return !this.popupShowing;
    }
    /// <summary>
    /// Shows at most one queued dialog per call, in the order disconnect/reconnect, error, custom
    /// message, notice, and returns whether one was shown.
    /// </summary>
    public bool ShowNextPopup() {
        // Disconnect and reconnect share one dialog. The reconnect flag is read before both flags
        // are cleared so the message still reflects it.
        if (PopupPresenter.IsDisconnectedPending() || PopupPresenter.IsReconnectPending()) {
            this.popupShowing = true;
            bool wasReconnect;
            wasReconnect = PopupPresenter.IsReconnectPending();
            bool cleared;
            cleared = false;
            PopupPresenter.SetReconnectPending(cleared);
            PopupPresenter.SetDisconnectedPending(cleared);
            string title;
            // Both kinds use the same title and button, and only the message key depends on
            // wasReconnect.
            title = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458732390));
            StringTable stringTable;
            stringTable = StringTableBase<StringTable>.Instance;
            string messageKey;
            if (wasReconnect) {
                messageKey = StringLookup.Lookup(1458732367);
            } else {
                messageKey = StringLookup.Lookup(1458732202);
            }
            DialogOptions dialog;
            // Closing this dialog only clears popupShowing, because both flags were already
            // cleared above.
            dialog = new DialogOptions(title, stringTable.GetString(messageKey), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550)), delegate () {
                this.popupShowing = false;
            });
            this.Popups.Show(dialog);
            return true;
        }
        if (PopupPresenter.IsErrorPending()) {
            this.popupShowing = true;
            // The flag is cleared before the dialog opens, so an error raised while the dialog is
            // open queues another dialog.
            PopupPresenter.SetErrorPending(false);
            DialogOptions errorDialog;
            errorDialog = new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458720221)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458720198)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550)), new System.Action(this.OnErrorPopupClosed));
            this.Popups.Show(errorDialog);
            return true;
        }
        // The custom message stays pending until its dialog closes, because only
        // OnMessagePopupClosed clears it, while the other flags are cleared as soon as their
        // dialog is shown.
        if (!string.IsNullOrEmpty(PopupPresenter.GetPendingMessage())) {
            this.popupShowing = true;
            // Ampersands in the pending text become line breaks. A null title with a non-empty
            // message would throw here.
            PopupPresenter.SetPendingTitle(PopupPresenter.GetPendingTitle().Replace('&', '\n'));
            PopupPresenter.SetPendingMessage(PopupPresenter.GetPendingMessage().Replace('&', '\n'));
            DialogOptions messageDialog;
            // Example: a pending message "Line one&Line two" is shown as two lines.
            messageDialog = new DialogOptions(PopupPresenter.GetPendingTitle(), PopupPresenter.GetPendingMessage(), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550)), new System.Action(this.OnMessagePopupClosed));
            this.Popups.Show(messageDialog);
            return true;
        }
        // The notice is reached only when no disconnect, reconnect, error or custom message is
        // pending.
        if (PopupPresenter.IsNoticePending()) {
            this.popupShowing = true;
            PopupPresenter.SetNoticePending(false);
            DialogOptions noticeDialog;
            noticeDialog = new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458732182)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458732273)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550)), new System.Action(this.OnNoticePopupClosed));
            this.Popups.Show(noticeDialog);
            return true;
        }
        // Nothing is queued, so popupShowing keeps its current value.
        return false;
    }
    private void OnErrorPopupClosed() {
        this.popupShowing = false;
    }
    private void OnMessagePopupClosed() {
        // Emptying the message takes it off the queue, because ShowNextPopup tests it with
        // IsNullOrEmpty. A message queued while its dialog is open is wiped here as well.
        PopupPresenter.SetPendingTitle(string.Empty);
        PopupPresenter.SetPendingMessage(string.Empty);
        this.popupShowing = false;
    }
    private void OnNoticePopupClosed() {
        this.popupShowing = false;
    }
}
