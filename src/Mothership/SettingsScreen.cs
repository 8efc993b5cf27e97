using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The settings screen's view: shown and hidden by its HUD state, SettingsScreenComponent.
    /// </summary>
    internal sealed class SettingsScreen : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public bool IsActive()
        {
            return gameObject.activeSelf;
        }
    }
}
