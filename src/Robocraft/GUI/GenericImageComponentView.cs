/*
 * Shows a given Texture2D by setting it as the main texture of its UITexture.
 */
using UnityEngine;

namespace Robocraft.GUI
{
    internal sealed class GenericImageComponentView : GenericComponentViewBase
    {
        public UITexture image;

        public void SetImage(Texture2D texture)
        {
            image.mainTexture = texture;
        }
    }
}
