using UnityEngine;

namespace Robocraft.GUI.Iteration2
{
    /// <summary>
    /// A dialog with a confirm and a cancel button; each click hands the choice to its presenter.
    /// </summary>
    internal sealed class GenericDialogView : MonoBehaviour
    {
        public GameObject confirmButton;

        public GameObject cancelButton;

        private DialogPresenter presenter;

        public void SetPresenter(DialogPresenter dialogPresenter)
        {
            presenter = dialogPresenter;
            UIEventListener.Get(confirmButton).onClick = delegate
            {
                presenter.Choose(default(ConfirmChoice));
            };
            UIEventListener.Get(cancelButton).onClick = delegate
            {
                presenter.Choose((ConfirmChoice)1);
            };
        }
    }
}
