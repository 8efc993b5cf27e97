using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The top bar shown in build mode in place of the normal one; its test button opens the test
    /// mode screen, which takes the robot for a test drive.
    /// </summary>
    internal sealed class TopBarBuildMode : MonoBehaviour, IChainListener
    {
        [Inject]
        internal ScreenNavigator Screens { private get; set; }

        public void Listen(object message)
        {
            if (message is ButtonType && (ButtonType)message == ButtonType.Test)
            {
                Screens.ShowScreen(GuiScreens.TestMode);
            }
        }

        public void Build()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public GameObject recyclerButton;

        public GameObject forgeButton;

        /// <summary>
        /// Hides the recycler and forge buttons of the build-mode bar.
        /// </summary>
        public void DisableRecyclerAndForge()
        {
            recyclerButton.SetActive(false);
            forgeButton.SetActive(false);
        }
    }
}
