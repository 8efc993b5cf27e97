/*
 * Shows a context menu for a party member next to a widget and turns the chosen entry into a
 * targeted signal carrying the player name and the action. A WidgetMenuBinding message stores the
 * name and opens the menu with only those entries whose flags are set. OnComponentMessage then
 * matches each entry's originator key. While the menu is open it blocks keyboard shortcuts, and
 * hiding it applies the current shortcut mode again.
 */
#region Using Directives

using Mothership.GUI.CustomGames;
using Robocraft.GUI;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

#endregion

sealed class PartyPopupMenu : PopupMenuPresenter
{
    [Inject]
    internal GuiScreenService ShortCuts {
        private get {
            return shortCuts;
        }

        set {
            shortCuts = value;
        }
    }

    void ShowForWidget(UIWidget widget, PartyPopupMenuItems items)
    {
        PositionAt(widget);
        CloseMenu();

        // Entries are added in a fixed order: cancel invitation, remove from party, leave party.
        // The second argument is the originator key that OnComponentMessage compares against
        // later.
        if (HasFlags(PartyPopupMenuItems.CancelPendingInvitation, items)) {
            AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458715398)),
                StringLookup.Lookup(1458715485));
        }

        if (HasFlags(PartyPopupMenuItems.RemoveFromParty, items)) {
            AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458715463)),
                StringLookup.Lookup(1458715299));
        }

        if (HasFlags(PartyPopupMenuItems.LeaveParty, items)) {
            AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458715287)),
                StringLookup.Lookup(1458715389));
        }

        ShowMenu();
    }

    internal override void InitializeView(GenericPopupMenuView view)
    {
        // The signal goes to the panel that holds the view; it is created before base init, then
        // the menu starts hidden.
        partySignal = new BubbleSignal<IChainRoot>(view.transform.parent);
        base.InitializeView(view);
        HideMenu();
    }

    internal override void OnComponentMessage(GenericComponentMessage message)
    {
        string originator = message.Originator;

        // Each branch hides the menu before dispatching, using the player name stored by the last
        // WidgetMenuBinding. Originators that match none of the keys are ignored.
        if (originator == StringLookup.Lookup(1458715299)) {
            HideMenu();
            partySignal.TargetedDispatch<PartyPopupMenuEntry>(
                new PartyPopupMenuEntry(selectedPlayerName,
                    PartyPopupMenuItems.RemoveFromParty));
        }
        else if (originator == StringLookup.Lookup(1458715485)) {
            HideMenu();
            partySignal.TargetedDispatch<PartyPopupMenuEntry>(
                new PartyPopupMenuEntry(selectedPlayerName,
                    PartyPopupMenuItems.CancelPendingInvitation));
        }
        else if (originator == StringLookup.Lookup(1458715389)) {
            HideMenu();
            partySignal.TargetedDispatch<PartyPopupMenuEntry>(
                new PartyPopupMenuEntry(selectedPlayerName,
                    PartyPopupMenuItems.LeaveParty));
        }
    }

    internal override void OnGenericMessage(object message)
    {
        base.OnGenericMessage(message);

        // Exact type comparison, so subclasses of WidgetMenuBinding are not handled here.
        if (message.GetType() == typeof( WidgetMenuBinding )) {
            WidgetMenuBinding binding = (WidgetMenuBinding) message;
            selectedPlayerName = binding.Text;
            ShowForWidget(binding.Widget, binding.MenuItems);
        }

        if (message.GetType() == typeof(ArenaBootstrapHelper)) {
            HideMenu();
        }
    }

    protected override void ShowMenu()
    {
        ShortCuts.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
        base.ShowMenu();
    }

    public override void HideMenu()
    {
        // Shortcuts are restored only if the view was active, so hiding a menu that is already
        // hidden leaves the shortcut mode alone.
        if (popupView.gameObject.activeSelf) {
            ShortCuts.ApplyCurrentShortCutMode();
        }

        base.HideMenu();
    }

    internal override void OnShown()
    {
        // If the named button is already held down when the menu appears, the menu closes at once.
        if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458754174))) {
            HideMenu();
        }
    }

    GuiScreenService shortCuts;

    string selectedPlayerName;

    BubbleSignal<IChainRoot> partySignal;
}
