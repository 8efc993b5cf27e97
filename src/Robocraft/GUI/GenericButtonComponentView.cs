namespace Robocraft.GUI
{
    /// <summary>
    /// A click sends ButtonClicked up, from the component's name.
    /// </summary>
    internal sealed class GenericButtonComponentView : GenericComponentViewBase
    {
        public UIButton button;

        public void Enable()
        {
            button.isEnabled = true;
        }

        public void Disable()
        {
            button.isEnabled = false;
        }

        private void OnClick()
        {
            BubbleMessageUp(new GenericComponentMessage(MessageType.ButtonClicked, string.Empty, GetComponentName()));
        }
    }
}
