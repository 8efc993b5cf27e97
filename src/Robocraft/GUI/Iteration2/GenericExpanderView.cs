using UnityEngine;

namespace Robocraft.GUI.Iteration2
{
    /// <summary>
    /// A click folds or unfolds the element it holds.
    /// </summary>
    internal sealed class GenericExpanderView : MonoBehaviour
    {
        public GameObject elementToFold;

        private void OnClick()
        {
            elementToFold.SetActive(!elementToFold.activeSelf);
        }
    }
}
