/*
 * Holds the GUI references of one forge cart cell. SetBackgroundRarity hides every rarity
 * background and then shows the one at the rarity's integer value, so the array must follow the
 * enum's order.
 */
using UnityEngine;
using Loot;

namespace Mothership.Forge
{
    internal sealed class ForgeCartCubeWidget : MonoBehaviour
    {
        public CubeTypeID type;

        // GUI elements from GUI Cube cell prefab
        public UISprite cubeSprite;
        public UILabel cubeTotal;
        public UILabel robitsCost;
        public UILabel cubeName;
        public GameObject[] rarityBackgrounds;

        public void SetBackgroundRarity(CubeRarity _rarity) {
            for(int i = 0; i < rarityBackgrounds.Length; i++) {
                rarityBackgrounds[i].SetActive(false);
            }
            rarityBackgrounds[(int)_rarity].SetActive(true);
        }
    }
}
