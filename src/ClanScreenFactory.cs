/*
 * Wires up the clan screen once its root GameObject arrives. It creates and injects the section
 * controllers and the edit presenter, then builds and hides the four section views and parents
 * them under the screen's main container. Next it runs each GuiElementBinder's factory over that
 * container. Only after those factories have run does it bind every view to its controller. The
 * views are reparented before the binder scan so that their own binders are included in it.
 */
using Svelto.IoC;
using Svelto.Factories;
using Svelto.Context;

using UnityEngine;
using Mothership;
using System;
using Mothership.GUI.Clan;

sealed class ClanScreenFactory : IGameObjectReceiver
{
    [Inject]
    internal IMonoBehaviourFactory MonoBehaviourFactory { private get; set; }

    [Inject]
    internal IGameObjectFactory GameObjectFactory { private get; set; }

    [Inject]
    internal IContainer Container { private get; set; }

    [Inject]
    internal IContextNotifer ContextNotifier { private get; set; }

    [Inject]
    internal ClanScreenPresenter ScreenPresenter { private get; set; }

    public void ReceiveGameObject(GameObject go)
    {
        IClanSectionController createClanController = Container.Inject(new CreateClanPresenter());
        IClanSectionController yourClanController = Container.Inject(new YourClanPresenter());
        IClanSectionController searchController = Container.Inject(new ClanSearchSection());
        IClanSectionController invitesController = Container.Inject(new ClanInvitesMediator());
        ClanEditPresenter editPresenter = Container.Inject(new ClanEditPresenter());

        // Only the your-clan presenter is registered to hear about framework destruction.
        ContextNotifier.AddFrameworkDestructionListener(yourClanController as YourClanPresenter);

        ClanSectionViewBase createClanView = GameObjectFactory.Build("ClanEditEmblemView").GetComponent<ClanSectionViewBase>();

        // This prefab supplies two components: the your-clan section view and the editing view
        // that is later linked to the edit presenter.
        GameObject loadedGO = GameObjectFactory.Build("ClanBackgroundEmblemEditView");
        ClanSectionViewBase yourClanView = loadedGO.GetComponent<ClanSectionViewBase>();
        YourClanEditingView editingViewRef = loadedGO.GetComponent<YourClanEditingView>();

        ClanSectionViewBase searchView = GameObjectFactory.Build("ClanLayer1EmblemEditView").GetComponent<ClanSectionViewBase>();
        ClanSectionViewBase invitesView = GameObjectFactory.Build("ClanPreviewEmblemView").GetComponent<ClanSectionViewBase>();

        createClanView.Hide();
        yourClanView.Hide();
        searchView.Hide();
        invitesView.Hide();

        ClanScreen clanScreen = go.GetComponent<ClanScreen>();
        ScreenPresenter.BindScreen(clanScreen);
        Transform clanViewParent = clanScreen.ClanMainContainer.transform;
        createClanView.transform.parent = clanViewParent;
        yourClanView.transform.parent = clanViewParent;
        searchView.transform.parent = clanViewParent;
        invitesView.transform.parent = clanViewParent;

        // The true argument also includes binders on inactive children.
        foreach (GuiElementBinder binder in clanViewParent.GetComponentsInChildren<GuiElementBinder>(true))
        {
            GameObject controllerGO = (binder as MonoBehaviour).gameObject;

            // The binder's type must have a public parameterless constructor and implement
            // IGameObjectReceiver. Otherwise CreateInstance throws, or the cast below yields null.
            var guiElementFactory = Activator.CreateInstance(binder.guiElementFactoryType);

            Container.Inject(guiElementFactory);

            (guiElementFactory as IGameObjectReceiver).ReceiveGameObject(controllerGO);
        }

        createClanController.SetView(createClanView);
        // The edit presenter and the editing view are linked in both directions.
        editPresenter.SetEditingView(editingViewRef);
        editingViewRef.InjectController(editPresenter);
        yourClanController.SetView(yourClanView);
        searchController.SetView(searchView);
        invitesController.SetView(invitesView);
    }
}
