using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The top bar shown in build mode in place of the normal one.
    /// </summary>
    internal sealed class TopBarBuildMode : MonoBehaviour
    {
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
