/*
 * Wires up a brawl details view. Through the injected GuiFactory it builds text labels for the
 * title, description and rules and two image components, all reading from the given provider. It
 * then hooks the back and play buttons to the view's handlers, and only after that calls the
 * view's Initialize.
 */
using Mothership.GUI;
using Robocraft.GUI;
using Svelto.IoC;
using UnityEngine;

internal sealed class BrawlDetailsPresenter
{
    [Inject]
    internal GuiComponentFactory GuiFactory { get; private set; }

    public void PopulateDetails(BrawlDetailsView mainPage, BrawlDetailsProvider parent)
    {
        this.CreateComponent(mainPage.titleLabel, parent, BrawlField.TITLE);
        this.CreateComponent(mainPage.descriptionLabel, parent, BrawlField.DESCRIPTION);
        this.CreateComponent(mainPage.rulesLabel, parent, BrawlField.RULES);

        // Image components take a fixed image index into the provider's data; as with the labels,
        // each component is activated before its index is set.
        PlayerViewEntry gUIComponent = this.GuiFactory.BuildComponent(GUIComponentType.Image, parent, mainPage.smallMiddleImage, false);
        gUIComponent.component.Activate();
        (gUIComponent.component as ImageComponentPresenter).SetImageIndex(8);

        gUIComponent = this.GuiFactory.BuildComponent(GUIComponentType.Image, parent, mainPage.mainBGImage, false);
        gUIComponent.component.Activate();
        (gUIComponent.component as ImageComponentPresenter).SetImageIndex(10);

        UIButton backButton = mainPage.backButton.GetComponent<UIButton>();
        UIButton playButton = mainPage.playButton.GetComponent<UIButton>();

        EventDelegate.Add(backButton.onClick, new EventDelegate.Callback(mainPage.OnBackButtonClicked));
        EventDelegate.Add(playButton.onClick, new EventDelegate.Callback(mainPage.OnPlayButtonClicked));

        mainPage.Initialize();
    }

    private void CreateComponent(GameObject gameObject, BrawlInfo data, BrawlField baseType)
    {
        PlayerViewEntry gUIComponent = this.GuiFactory.BuildComponent(GUIComponentType.TextLabel, data, gameObject, false);

        TextLabelComponentController gUITextLabelSubComponent = (TextLabelComponentController)gUIComponent.component;
        gUITextLabelSubComponent.Activate();
        // The BrawlField value doubles as the data index the label reads from its source.
        gUITextLabelSubComponent.SetDataIndex((int)baseType);
    }
}
