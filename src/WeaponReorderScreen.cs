/*
 * Runs the loadout screen where weapon slots are reordered, filled from a cursor, or deleted.
 * SetView must come first, because it supplies the buttons and cursor that every other method
 * uses. GetSyncState reloads the slots from LoadoutProvider and shows the view, button presses
 * change the slots according to each button's state, and IsOwner commits and hides. Changes leave
 * only through the two listener lists. A weapon picked by SelectSlot stays on the cursor until it
 * is placed, and if the screen closes first it is reported as deleted.
 */
using System;
using Mothership;
using Svelto.IoC;

internal sealed class WeaponReorderScreen : IHudState, Svelto.Ticker.Legacy.ITickable, Svelto.ES.Legacy.IComponent, Svelto.Ticker.Legacy.ITickableBase
{
    private Action<WeaponReorderButton[]> _onLoadoutChanged;
    private Action<int> _onItemDeleted;
    private WeaponReorderButton _pressedButton;
    private WeaponReorderButton _highlightedButton;
    private WeaponReorderCursor _cursor;
    private WeaponReorderView _view;
    private WeaponReorderButton[] _buttons;
    private int _selectedItemKey;
    private bool _cursorEmpty;

    public WeaponReorderScreen()
    {
        // Both lists start with an empty delegate, so they can be invoked before any listener is
        // attached.
        _onLoadoutChanged = delegate { };
        _onItemDeleted = delegate { };
        _cursorEmpty = true;
    }

    [Inject]
    internal ItemSpriteCatalog WeaponCatalog { private get; set; }

    [Inject]
    internal ScreenNavigator ScreenNavigator { private get; set; }

    [Inject]
    internal WeaponReorderController LoadoutProvider { private get; set; }

    [Inject]
    internal IInputMaskService InputService { private get; set; }

    public void AddLoadoutChangedListener(Action<WeaponReorderButton[]> listener)
    {
        _onLoadoutChanged += listener;
    }

    public void RemoveLoadoutChangedListener(Action<WeaponReorderButton[]> listener)
    {
        _onLoadoutChanged -= listener;
    }

    public void AddItemDeletedListener(Action<int> listener)
    {
        _onItemDeleted += listener;
    }

    public void RemoveItemDeletedListener(Action<int> listener)
    {
        _onItemDeleted -= listener;
    }

    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.ManageLoadoutScreen;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    public bool IsFirstHudVisible()
    {
        return true;
    }

    public bool IsSecondHudVisible()
    {
        return false;
    }

    public void SetOwner(bool visible)
    {
    }

    public bool IsThirdHudVisible()
    {
        return false;
    }

    public ScreenLayer GetScreenLayer()
    {
        return ScreenLayer.Default;
    }

    ScreenResult IHudState.GetSyncState()
    {
        Refresh();
        _view.Show();
        return ScreenResult.None;
    }

    /// <summary>
    /// A pending delete is cancelled and the cursor hidden. CommitChanges then decides, from
    /// _cursorEmpty, whether to publish the order or report a deletion.
    /// </summary>
    bool IHudState.IsOwner()
    {
        if (_pressedButton != null)
        {
            _pressedButton.CancelDelete();
        }
        _cursor.Deactivate();
        CommitChanges();
        _view.Hide();
        return true;
    }

    bool IHudState.IsSynced()
    {
        return IsActive();
    }

    private bool IsActive()
    {
        // Before SetView there is no view, and the screen counts as inactive.
        if (_view == null)
        {
            return false;
        }
        return _view.IsActive();
    }

    public void Tick(float deltaSec)
    {
        if (InputService.IsAllowed(InputMask.UserInputCategory.BuildModeInputAxis, 3) && PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458758718)))
        {
            // Because && binds tighter than ||, the toggle happens either from build mode with
            // build shortcuts or whenever this screen is already active.
            if (ScreenNavigator.GetCurrentScreen() == GuiScreens.BuildMode && ScreenNavigator.GetShortCutMode() == ShortCutMode.BuildShortCuts || IsActive())
            {
                ScreenNavigator.ToggleScreen(GuiScreens.ManageLoadoutScreen);
            }
        }
    }

    public void SetView(WeaponReorderView view)
    {
        _view = view;
        _buttons = view.buttons;
        _cursor = view.weaponCursor;
    }

    public void SelectSlot(int itemKey)
    {
        _cursorEmpty = false;
        _selectedItemKey = itemKey;
        string spriteName = WeaponCatalog.GetSpriteName(_selectedItemKey);
        _cursor.ShowSpriteAndActivate(spriteName);
        ScreenNavigator.ShowScreen(GuiScreens.ManageLoadoutScreen);
    }

    public void HandleButton(ButtonType buttonType)
    {
        switch (buttonType)
        {
            case ButtonType.WeaponReorderDeleteConfirm:
                // _pressedButton is the button last passed to HandleButtonPress. Its key is
                // reported and the slots are reloaded from the controller.
                _onItemDeleted(_pressedButton.itemDescriptorKey);
                RefreshSlots();
                _view.HideConfirmDeleteDialog();
                break;
            case ButtonType.Confirm:
                ScreenNavigator.HideCurrentScreen(true);
                break;
            case ButtonType.WeaponReorderDeleteCancel:
                _pressedButton.CancelDelete();
                _view.HideConfirmDeleteDialog();
                break;
            // The select, delete and move buttons act on the highlighted slot; a move swaps its
            // weapon with the neighbouring slot's, and nothing moves past either end.
            case ButtonType.WeaponReorderSelect:
                HandleButtonPress(_highlightedButton);
                break;
            case ButtonType.WeaponReorderDelete:
                _highlightedButton.OnDeleteClick();
                break;
            case ButtonType.WeaponReorderMoveLeft:
            case ButtonType.WeaponReorderMoveRight:
                // With four slots, MoveRight from index 2 gives 3 and swaps. From index 3 it gives
                // 4 and nothing happens, which is also the result for an empty slot (key 0).
                int newIndex = _highlightedButton.index + (buttonType == ButtonType.WeaponReorderMoveLeft ? -1 : 1);
                if (_highlightedButton.itemDescriptorKey != 0 && newIndex >= 0 && newIndex < _buttons.Length)
                {
                    _highlightedButton.newIndex = newIndex;
                    _highlightedButton.buttonState = WeaponReorderButton.ButtonStateType.Swap;
                    HandleButtonPress(_highlightedButton);
                }
                break;
        }
    }

    public void HandleButtonPress(WeaponReorderButton button)
    {
        // Kept so the delete confirm and cancel buttons can act on it later.
        _pressedButton = button;
        switch (button.buttonState)
        {
            case WeaponReorderButton.ButtonStateType.Select:
                HighlightButton(button);
                break;
            case WeaponReorderButton.ButtonStateType.Place:
                PlaceCursorWeapon(button);
                break;
            case WeaponReorderButton.ButtonStateType.Swap:
                SwapWeapons(button);
                // A swap is reported at once; Place reports from inside PlaceCursorWeapon, and
                // only when the cursor held a weapon.
                _onLoadoutChanged(_buttons);
                break;
            case WeaponReorderButton.ButtonStateType.Delete:
                ShowDeleteConfirmation(button);
                break;
        }
    }

    private void ShowDeleteConfirmation(WeaponReorderButton button)
    {
        int itemKey = button.itemDescriptorKey;
        int category;
        int size;
        ItemKeys.SplitItemKey(itemKey, out category, out size);
        string weaponName = StringTableBase<StringTable>.Instance.GetString(string.Format(StringLookup.Lookup(1458727239), ((ItemCategory)category).ToString(), ((ItemSize)size).ToString()));
        string message = StringTableBase<StringTable>.Instance.GetReplaceString(StringLookup.Lookup(1458727095), StringLookup.Lookup(1458727055), weaponName);
        _view.ShowConfirmDeleteDialog(message);
    }

    private void PlaceCursorWeapon(WeaponReorderButton button)
    {
        // With an empty cursor, pressing a slot only moves the highlight.
        if (!_cursorEmpty)
        {
            ShowSlot(button, _selectedItemKey);
            _cursor.Deactivate();
            _cursorEmpty = true;
            _onLoadoutChanged(_buttons);
        }
        HighlightButton(button);
    }

    private void SwapWeapons(WeaponReorderButton button)
    {
        int newIndex = button.newIndex;
        WeaponReorderButton target = _buttons[newIndex];
        // The target's key is read before ShowSlot updates the target, so the pressed button then
        // receives the target's previous weapon. The highlight follows the moved weapon.
        int targetKey = target.itemDescriptorKey;
        ShowSlot(target, button.itemDescriptorKey);
        ShowSlot(button, targetKey);
        HighlightButton(target);
    }

    private void Refresh()
    {
        RefreshSlots();
        HighlightButton(null);
        // A zero key means no weapon has been picked for the cursor, so the cursor is hidden.
        if (_selectedItemKey == 0)
        {
            _cursor.Deactivate();
        }
    }

    private void RefreshSlots()
    {
        MachineWeaponOrder order = LoadoutProvider.GetReorderList();
        for (int i = 0; i < _buttons.Length; i++)
        {
            // Slot i takes the key at position i of the controller's order and records its own
            // index, which the move buttons read.
            int itemKey = order.GetItemDescriptorKeyByIndex(i);
            WeaponReorderButton button = _buttons[i];
            button.index = i;
            button.itemDescriptorKey = itemKey;
            ShowSlot(button, itemKey);
        }
    }

    private void HighlightButton(WeaponReorderButton selected)
    {
        for (int i = 0; i < _buttons.Length; i++)
        {
            WeaponReorderButton button = _buttons[i];
            // A null argument highlights the first button. A button outside the array leaves every
            // slot unmarked and _highlightedButton unchanged.
            if (selected == null)
            {
                selected = button;
            }
            if (selected == button)
            {
                _highlightedButton = selected;
                selected.ShowSelectedSlot(true);
                _view.HighlightButton(selected.gameObject);
            }
            else
            {
                _buttons[i].ShowSelectedSlot(false);
            }
        }
    }

    private void ShowSlot(WeaponReorderButton button, int itemKey)
    {
        // Key 0 marks an empty slot. Any other key is split into category and size, which select
        // the string-table name and the sprite.
        if (itemKey == 0)
        {
            button.ShowEmptyWeaponSlot();
        }
        else
        {
            int category;
            int size;
            ItemKeys.SplitItemKey(itemKey, out category, out size);
            string weaponName = StringTableBase<StringTable>.Instance.GetString(string.Format(StringLookup.Lookup(1458727239), ((ItemCategory)category).ToString(), ((ItemSize)size).ToString()));
            string spriteName = WeaponCatalog.GetSpriteName(category, size);
            button.ShowWeaponSlot(itemKey, spriteName, weaponName);
        }
    }

    private void CommitChanges()
    {
        // With an empty cursor, the current slot order is published. A weapon still on the cursor
        // was never placed, so it is reported as deleted and the cursor is marked empty.
        if (_cursorEmpty)
        {
            _onLoadoutChanged(_buttons);
        }
        else
        {
            _onItemDeleted(_selectedItemKey);
            _cursorEmpty = true;
        }
    }
}
