/*
 * When handed a GameObject, builds a ClanButtonPresenter, has the container inject its
 * dependencies, and links it with the object's ButtonView in both directions.
 */
using Mothership.GUI.Clan;
using Svelto.IoC;
using UnityEngine;

internal sealed class ClanButtonInitializer : IGameObjectReceiver
{
    [Inject] internal IContainer Container { private get; set; }

    public void ReceiveGameObject(GameObject gameObject)
    {
        ButtonView buttonView = gameObject.GetComponent<ButtonView>();
        ClanButtonPresenter presenter = Container.Inject<ClanButtonPresenter>(new ClanButtonPresenter());
        buttonView.InjectController(presenter);
        presenter.SetButton(buttonView);
    }
}
