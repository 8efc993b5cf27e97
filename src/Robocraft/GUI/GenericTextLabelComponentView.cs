/*
 * Shows a given string by writing it into its UILabel's text.
 */
namespace Robocraft.GUI
{
    internal sealed class GenericTextLabelComponentView : GenericComponentViewBase
    {
        public UILabel label;

        public void SetTextLabel(string text)
        {
            label.text = text;
        }
    }
}
