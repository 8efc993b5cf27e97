/*
 * The presenter must be set with SetPresenter before the pointer first enters, since OnHover uses
 * it without a check. OnDisable does check it, and hides the tooltip so it doesn't stay up after
 * the area is disabled.
 */
using UnityEngine;

namespace Robocraft.GUI.Iteration2
{
    /// <summary>
    /// An area that shows its text in a tooltip while the pointer is over it.
    /// </summary>
    internal sealed class GenericTooltipArea : MonoBehaviour
    {
        public enum TooltipAnchor
        {
            Above,
            Below,
            Left,
            Right,
        }

        public string text;

        public bool localizeText;

        public GameObject tooltipPrefab;

        public TooltipAnchor location;

        public UIWidget referenceWidget;

        private TooltipPresenter presenter;

        public void SetPresenter(TooltipPresenter tooltipPresenter)
        {
            presenter = tooltipPresenter;
        }

        public UIWidget GetReferenceWidget()
        {
            // Falls back to a UIWidget on this object when none is assigned, and returns null if
            // neither exists.
            return referenceWidget != null ? referenceWidget : GetComponent<UIWidget>();
        }

        private void OnHover(bool isOver)
        {
            presenter.SetVisible(isOver);
        }

        private void OnDisable()
        {
            if (presenter != null)
            {
                presenter.Hide();
            }
        }
    }
}
