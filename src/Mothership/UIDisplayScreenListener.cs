/*
 * Acts only on a ButtonType.Confirm signal from the signal chain. The input type set in the
 * inspector decides whether the target screen is toggled or shown.
 */
#region

using System;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

#endregion

namespace Mothership
{
  internal sealed class UIDisplayScreenListener : MonoBehaviour, IChainListener
  {
    /// <summary>
    /// Both are serialized Unity fields, so values set in the inspector replace these defaults.
    /// </summary>
    public GuiInputType inputType = GuiInputType.Toggle;
    public GuiScreens screenToDisplay = GuiScreens.PauseMenu;

    [Inject]
    ScreenNavigator guiInputController { get; set; }

    void Start()
    {
    }

    public void Listen(object signal)
    {
      if (signal is ButtonType)
      {
        ButtonType buttonType = (ButtonType)signal;

        switch (buttonType)
        {
          case ButtonType.Confirm:
            switch (inputType)
            {
              case GuiInputType.Toggle:
                guiInputController.ToggleScreen(screenToDisplay);
                break;
              case GuiInputType.Show:
                guiInputController.ShowScreen(screenToDisplay);
                break;
              case GuiInputType.Hide:
                // A listener set to Hide throws on Confirm instead of hiding the screen.
                throw new Exception("Changed CLOSE button to CANCEL (scene_mm_loadout_purchases_prefactoring_androidfix_purchascreen_androidtutorialfix)");
            }
            break;
        }
      }
    }
  }
}
