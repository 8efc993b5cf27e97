/*
 * Suspends and restores keyboard input around a chat text field. DisableInput saves the current
 * shortcut mode and chat enabled flag, then turns both off, and RestoreInput writes the saved
 * values back. DisableInput must run first, or RestoreInput applies field defaults. A
 * clan-screen-closed social message unfocuses the field given through SetTextField, which must be
 * set before such a message arrives.
 */
using Mothership;
using Mothership.GUI.Clan;
using Svelto.IoC;

internal sealed class ChatInputLock
{
    private EditableTextFieldView _textField;

    private ShortCutMode _previousShortCutMode;

    private bool _previousEnabled;

    [InjectAttribute]
    internal GuiScreenService InputManagerProperty { private get; set; }

    [InjectAttribute]
    internal EnabledState ChatStateProperty { private get; set; }

    public void SetTextField(EditableTextFieldView textField)
    {
        this._textField = textField;
    }

    public void DisableInput()
    {
        // A second DisableInput without a RestoreInput in between saves the already disabled
        // state, so restoring then keeps input off.
        this._previousShortCutMode = this.InputManagerProperty.GetShortCutMode();
        this.InputManagerProperty.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
        this._previousEnabled = this.ChatStateProperty.IsEnabled;
        this.ChatStateProperty.IsEnabled = false;
    }

    public void RestoreInput()
    {
        // While a UI input still has focus, nothing is restored and input stays disabled; the
        // saved values remain for a later call.
        if (!UICamera.inputHasFocus)
        {
            this.InputManagerProperty.SetShortCutMode(this._previousShortCutMode);
            this.ChatStateProperty.IsEnabled = this._previousEnabled;
        }
    }

    public void OnSocialMessage(object message)
    {
        if (message is SocialMessage)
        {
            SocialMessage socialMessage = message as SocialMessage;
            if (socialMessage.messageDispatched == SocialMessageType.ClanScreenClosed)
            {
                this._textField.UnfocusTextField();
            }
        }
    }
}
