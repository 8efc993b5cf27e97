/*
 * A passive view: WeaponReorderScreen drives it through Show, Hide, the delete dialog and the
 * highlight method, and the view forwards ButtonType messages back. It registers with the screen
 * in Start, and the screen cannot use it before then.
 */
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The loadout screen's view: its slot buttons, the cursor and the delete confirmation; it
    /// hands itself to the screen when it starts, and its buttons go to the screen.
    /// </summary>
    internal sealed class WeaponReorderView : MonoBehaviour, IChainListener
    {
        public WeaponReorderButton[] buttons;
        public WeaponReorderCursor weaponCursor;
        public GameObject confirmDeleteDialog;
        public UILabel confirmDeleteLabel;

        [Inject]
        internal WeaponReorderScreen Screen { private get; set; }

        private void Start()
        {
            Screen.SetView(this);
            // Hidden right after registering, so the view stays closed until the screen shows it.
            Hide();
        }

        public void Listen(object message)
        {
            // Messages of any other type are ignored.
            if (message is ButtonType)
            {
                Screen.HandleButton((ButtonType)message);
            }
        }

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

        public void HighlightButton(GameObject button)
        {
            // Highlighting a button means making it NGUI's selected object.
            UICamera.selectedObject = button;
        }

        public void ShowConfirmDeleteDialog(string message)
        {
            // Both dialog parts are optional; a missing one is skipped rather than causing a
            // throw.
            if (confirmDeleteLabel != null)
            {
                confirmDeleteLabel.text = message;
            }
            if (confirmDeleteDialog != null)
            {
                confirmDeleteDialog.SetActive(true);
            }
        }

        public void HideConfirmDeleteDialog()
        {
            if (confirmDeleteDialog != null)
            {
                confirmDeleteDialog.SetActive(false);
            }
        }
    }
}
