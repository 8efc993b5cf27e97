/*
 * Pause menu for the splash screen. Enable shows pauseMenuObject. As a chain listener, it quits
 * the application on Confirm and hides the menu on Cancel. It ignores other button types and
 * anything that isn't a ButtonType.
 */
using Svelto.SignalChain;
using UnityEngine;

sealed class SetupSplashScreenPauseMenu : MonoBehaviour, IChainListener
{
    public GameObject pauseMenuObject;
    
    public void Listen(object obj)
    {
        if (obj is ButtonType)
        {
            ButtonType buttonType = (ButtonType)obj;

            if (buttonType == ButtonType.Confirm)
            {
                // Application.Quit has no effect while running in the Unity editor.
                Application.Quit();
            }

            if (buttonType == ButtonType.Cancel)
            {
                pauseMenuObject.SetActive(false);
            }
        }
    }

    public void Enable()
    {
        pauseMenuObject.SetActive(true);
    }
}
