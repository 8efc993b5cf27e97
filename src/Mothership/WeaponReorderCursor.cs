using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The weapon held on the loadout screen's cursor until it is placed in a slot.
    /// </summary>
    internal sealed class WeaponReorderCursor : MonoBehaviour
    {
        public UISprite sprite;

        public void ShowSpriteAndActivate(string spriteName)
        {
            if (sprite != null)
            {
                sprite.spriteName = spriteName;
            }
            gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }
    }
}
