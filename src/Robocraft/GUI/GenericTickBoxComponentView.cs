namespace Robocraft.GUI
{
    /// <summary>
    /// Hands each change of the toggle to its GenericTickBoxPresenter.
    /// </summary>
    internal sealed class GenericTickBoxComponentView : GenericComponentViewBase
    {
        public UIToggle tickBox;

        public UIButton button;

        private bool settingState;

        private void Awake()
        {
            EventDelegate.Add(tickBox.onChange, new EventDelegate.Callback(OnTickBoxChanged));
        }

        public void SetTickBoxState(bool ticked)
        {
            // A state set from data is not the user's choice, so it is not sent back up.
            settingState = true;
            tickBox.value = ticked;
            settingState = false;
        }

        public void EnableSelf()
        {
            button.isEnabled = true;
        }

        public void DisableSelf()
        {
            button.isEnabled = false;
        }

        private void OnTickBoxChanged()
        {
            if (!settingState)
            {
                (component as GenericTickBoxPresenter).BubbleTickState(tickBox.value);
            }
        }
    }
}
