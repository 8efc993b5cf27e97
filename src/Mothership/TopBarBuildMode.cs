using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The top bar shown in build mode in place of the normal one; the top-bar screen is handed
    /// it once injection completes.
    /// </summary>
    internal sealed class TopBarBuildMode : MonoBehaviour, IInitialize
    {
        [Inject]
        internal CompositionRoot3 screen { private get; set; }

        public void OnDependenciesInjected()
        {
            screen.SetTopBarBuildMode(this);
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
