/*
 * Toggles a game-mode panel between an availability message and its normal indication. Messages
 * are registered per GameModeAvailabilityState as string-table keys. ShowState then uses the
 * presence of a key for the given state to decide what to show. It either disables the buttons and
 * shows the localized message, or it re-enables the buttons and shows the indication object.
 */
using Mothership.GUI;

using System.Collections.Generic;

using UnityEngine;

internal sealed class GameModeAvailabilityView
{
    private Dictionary<GameModeAvailabilityState, string> _stateMessages;

    private GameObject _messageRoot;

    private GameObject _indicationRoot;

    private UILabel _messageLabel;

    /// <summary>
    /// May be null; _switchButtonStates then skips the buttons entirely.
    /// </summary>
    private UIButton[] _buttons;

    public GameModeAvailabilityView(UIButton[] buttons, GameObject structure, GameObject indication, UILabel label)
    {
        _buttons = buttons;
        _messageRoot = structure;
        _indicationRoot = indication;
        _messageLabel = label;

        _stateMessages = new Dictionary<GameModeAvailabilityState, string>();
    }

    public void AddStateMessage(GameModeAvailabilityState availabilityState, string message)
    {
        // Dictionary.Add throws ArgumentException if a message is registered twice for the same
        // state.
        _stateMessages.Add(availabilityState, message);
    }

    public bool IsMessageHidden()
    {
        // activeSelf reflects only this object's own flag, so this returns false even when an
        // inactive parent keeps the message off screen.
        if (!_messageRoot.activeSelf)
        {
            return true;
        }

        return false;
    }

    public void ShowState(GameModeAvailabilityState availabilityState)
    {
        // A registered message means the mode is unavailable. Buttons are enabled only when no
        // message exists for the state.
        var state = _stateMessages.ContainsKey(availabilityState);

        _switchButtonStates(!state);

        _messageRoot.SetActive(state);
        _indicationRoot.SetActive(!state);

        if (state)
        {
            // The stored string is used as a lookup key into the string table, not shown as-is.
            _messageLabel.text = StringTableBase<StringTable>.Instance.GetString(_stateMessages[availabilityState]);
        }
    }

    private void _switchButtonStates(bool value)
    {
        if (_buttons == null)
        {
            return;
        }

        for (var i = 0; i < _buttons.Length; i++)
        {
            _switchButtonState(_buttons[i], value);
        }
    }

    private void _switchButtonState(UIButton button, bool state)
    {
        button.isEnabled = state;
        // Sets both isEnabled and the visual state, so the button's look matches whether it
        // responds to clicks.
        button.SetState(state ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
    }
}
