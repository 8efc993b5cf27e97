/*
 * A slot button that keeps its own state and hands itself to WeaponReorderScreen on a click, a
 * delete or a drop, leaving the decision to the screen. The Show methods set the state from the
 * slot's contents, and itemDescriptorKey 0 stands for an empty slot throughout.
 */
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// One weapon slot of the loadout screen. A click hands it to the screen in its current state:
    /// a filled slot is selected, an empty one takes the weapon on the cursor; its delete button
    /// asks to delete its weapon, and a slot dropped on another swaps with it (newIndex).
    /// </summary>
    internal sealed class WeaponReorderButton : MonoBehaviour
    {
        public enum ButtonStateType
        {
            Available,
            Select,
            Place,
            Swap,
            Delete,
        }

        public UISprite weaponSprite;
        public UILabel weaponLabel;
        public GameObject selectedHighlight;

        [Inject]
        internal WeaponReorderScreen Screen { private get; set; }

        public ButtonStateType buttonState = ButtonStateType.Available;
        public int itemDescriptorKey;
        /// <summary>
        /// index is this slot's position; newIndex is set only on a dragged button, to the index of
        /// the slot it was dropped on.
        /// </summary>
        public int index;
        public int newIndex;

        public void ShowWeaponSlot(int itemKey, string spriteName, string weaponName)
        {
            itemDescriptorKey = itemKey;
            buttonState = ButtonStateType.Select;
            if (weaponSprite != null)
            {
                weaponSprite.spriteName = spriteName;
                weaponSprite.gameObject.SetActive(true);
            }
            if (weaponLabel != null)
            {
                weaponLabel.text = weaponName;
            }
        }

        public void ShowEmptyWeaponSlot()
        {
            itemDescriptorKey = 0;
            buttonState = ButtonStateType.Place;
            if (weaponSprite != null)
            {
                weaponSprite.gameObject.SetActive(false);
            }
            if (weaponLabel != null)
            {
                weaponLabel.text = string.Empty;
            }
        }

        public void ShowSelectedSlot(bool selected)
        {
            if (selectedHighlight != null)
            {
                selectedHighlight.SetActive(selected);
            }
        }

        public void CancelDelete()
        {
            if (buttonState == ButtonStateType.Delete)
            {
                // Returns to the state that matches the contents: key 0 gives Place, and any other
                // key gives Select.
                buttonState = itemDescriptorKey == 0 ? ButtonStateType.Place : ButtonStateType.Select;
            }
        }

        private void OnClick()
        {
            Screen.HandleButtonPress(this);
        }

        public void OnDeleteClick()
        {
            // An empty slot has nothing to delete, so the click is ignored and the state stays as
            // it was.
            if (itemDescriptorKey != 0)
            {
                buttonState = ButtonStateType.Delete;
                Screen.HandleButtonPress(this);
            }
        }

        private void OnDrop(GameObject dragged)
        {
            WeaponReorderButton other = dragged != null ? dragged.GetComponent<WeaponReorderButton>() : null;
            // Only another button that holds a weapon can be dropped here; a drop on itself or
            // from an empty slot does nothing.
            if (other != null && other != this && other.itemDescriptorKey != 0)
            {
                // The dragged button's state is saved so that it can be put back afterwards.
                ButtonStateType state = other.buttonState;
                other.newIndex = index;
                other.buttonState = ButtonStateType.Swap;
                Screen.HandleButtonPress(other);
                // If the screen left the state at Swap, the previous state returns; if the screen
                // changed the state, that change is kept.
                if (other.buttonState == ButtonStateType.Swap)
                {
                    other.buttonState = state;
                }
            }
        }
    }
}
