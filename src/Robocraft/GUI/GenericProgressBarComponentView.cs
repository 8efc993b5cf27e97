/*
 * Sets its UISlider's value directly from the given float, with no clamping here.
 */
namespace Robocraft.GUI
{
    internal sealed class GenericProgressBarComponentView : GenericComponentViewBase
    {
        public UISlider progressBar;

        public void SetSliderValue(float value)
        {
            progressBar.value = value;
        }
    }
}
