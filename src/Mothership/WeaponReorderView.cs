using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The loadout screen's view: its slot buttons, the cursor and the delete confirmation; it
    /// hands itself to the screen when it starts.
    /// </summary>
    internal sealed class WeaponReorderView : MonoBehaviour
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
            Hide();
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
            UICamera.selectedObject = button;
        }

        public void ShowConfirmDeleteDialog(string message)
        {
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
