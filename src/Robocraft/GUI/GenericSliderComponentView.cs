namespace Robocraft.GUI
{
    /// <summary>
    /// Sends SliderValueAdjusting up while the slider moves and SliderValueConfirmed when it is
    /// let go, each with the slider's value, from the component's name.
    /// </summary>
    internal sealed class GenericSliderComponentView : GenericComponentViewBase
    {
        public UISlider slider;

        private void Awake()
        {
            EventDelegate.Add(slider.onChange, new EventDelegate.Callback(OnSliderChanged));
        }

        private void OnSliderChanged()
        {
            BubbleMessageUp(new GenericComponentMessage(MessageType.SliderValueAdjusting, string.Empty, GetComponentName(), new FloatDataContainer(slider.value)));
        }

        private void OnPress(bool pressed)
        {
            if (!pressed)
            {
                BubbleMessageUp(new GenericComponentMessage(MessageType.SliderValueConfirmed, string.Empty, GetComponentName(), new FloatDataContainer(slider.value)));
            }
        }
    }
}
