/*
 * When the lock message is hidden, a click raises OnButtonPressed, sets team deathmatch as the
 * desired game mode and toggles the battle countdown screen. Awake builds the availability view
 * from this object's UIButton components and lock objects, so SetButtonState throws a
 * NullReferenceException if it is called before Awake.
 */
#region

using System;
using Svelto.IoC;
using UnityEngine;

#endregion

namespace Mothership
{
  internal class TeamDeathMatchButton : MonoBehaviour
  {
    [Inject]
    ScreenNavigator guiInputController { get; set; }

    [Inject]
    GameModeController desiredGameMode { get; set; }

    [Inject]
    CpuLimitAvailabilityCheck teamDeathMatchAvailability { get; set; }

    GameModeAvailabilityView _buttonStateManager;

    public GameObject lockGameObject;
    public GameObject unlockedGameObject;
    public UILabel lockInfoLabel;

    /// <summary>
    /// Starting with an empty delegate lets the event be invoked with no subscribers and no null
    /// check.
    /// </summary>
    Action<string> _OnButtonPressed = delegate { };

    public event Action<string> OnButtonPressed
    {
      add { _OnButtonPressed += value; }
      remove { _OnButtonPressed -= value; }
    }

    public void SetButtonState(GameModeAvailabilityState state)
    {
      _buttonStateManager.ShowState(state);
    }

    void Awake()
    {
      var buttons = GetComponents<UIButton>();
      _buttonStateManager = new GameModeAvailabilityView(buttons, lockGameObject, unlockedGameObject, lockInfoLabel);
      _buttonStateManager.AddStateMessage(
        GameModeAvailabilityState.CPUTooHighLocked,
        "GUI_LOCK_SCREEN_BODY_CPU");
    }

    void OnClick()
    {
      // While the view shows a lock message, clicks do nothing.
      if (_buttonStateManager.IsMessageHidden())
      {
        _OnButtonPressed("TDM Button Pressed");

        desiredGameMode.SetMode(new GameModeKey(GameModeType.TeamDeathmatch, false, false, false));
        guiInputController.ToggleScreen(GuiScreens.BattleCountdown);
      }
    }
  }
}
