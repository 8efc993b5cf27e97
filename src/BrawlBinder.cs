using Mothership.GUI;
using Robocraft.GUI;
using Svelto.IoC;

/// <summary>
/// Binds the brawl button's name label and image to the brawl details, as BrawlDetailsPresenter
/// binds the details screen.
/// </summary>
internal sealed class BrawlBinder
{
	[Inject]
	internal GuiComponentFactory GuiFactory { get; private set; }

	public void Bind(BrawlButton button, BrawlDetailsProvider details)
	{
		PlayerViewEntry label = GuiFactory.BuildComponent(GUIComponentType.TextLabel, details, button.titleLabel, false);
		TextLabelComponentController labelController = (TextLabelComponentController)label.component;
		labelController.Activate();
		labelController.SetDataIndex((int)BrawlField.TITLE);

		PlayerViewEntry image = GuiFactory.BuildComponent(GUIComponentType.Image, details, button.brawlImage, false);
		image.component.Activate();
		(image.component as ImageComponentPresenter).SetImageIndex(8);
	}
}
