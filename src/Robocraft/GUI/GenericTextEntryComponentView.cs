namespace Robocraft.GUI
{
    /// <summary>
    /// Hands the input's changes, submits and focus to its TextEntryController.
    /// </summary>
    internal sealed class GenericTextEntryComponentView : GenericComponentViewBase
    {
        public UIInput textEntry;

        private void Awake()
        {
            EventDelegate.Add(textEntry.onChange, new EventDelegate.Callback(OnTextChanged));
            EventDelegate.Add(textEntry.onSubmit, new EventDelegate.Callback(OnTextSubmitted));
        }

        public void SetTextEntryStartValue(string text)
        {
            textEntry.value = text;
        }

        public void ChangeTextEntryFocus(bool focused)
        {
            textEntry.isSelected = focused;
        }

        /// <summary>
        /// A copy of a template keeps the template's callbacks on its input beside its own; the
        /// template, which no controller drives, lets them pass.
        /// </summary>
        private void OnTextChanged()
        {
            if (component != null)
            {
                (component as TextEntryController).NotifyTextChanged(textEntry.value);
            }
        }

        private void OnTextSubmitted()
        {
            if (component != null)
            {
                (component as TextEntryController).SubmitText(textEntry.value);
            }
        }

        private void OnSelect(bool selected)
        {
            if (selected)
            {
                (component as TextEntryController).NotifyFocus();
            }
            else
            {
                (component as TextEntryController).NotifyUnfocus();
            }
        }
    }
}
