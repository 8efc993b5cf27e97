using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The hub's top bar: the top-bar screen builds it once, shows and hides it, and sets its
    /// style; the off-screen style hides it. The screen is handed this bar once injection
    /// completes.
    /// </summary>
    internal sealed class TopBar : MonoBehaviour, IInitialize
    {
        private TopBarStyle _style = TopBarStyle.Default;

        [Inject]
        internal CompositionRoot3 screen { private get; set; }

        public void OnDependenciesInjected()
        {
            screen.SetTopBar(this);
        }

        public void Build()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(_style != TopBarStyle.OffScreen);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public bool IsActive()
        {
            return gameObject.activeSelf;
        }

        public void SetDisplayStyle(TopBarStyle style)
        {
            _style = style;
            gameObject.SetActive(style != TopBarStyle.OffScreen);
        }
    }
}
