/*
 * Wires a notifications box view to a presenter chosen by the box's type when its game object
 * arrives. For the Clan and Friend types it sets the view name and creates and injects the
 * presenter. It then registers the presenter for framework destruction and links view and
 * presenter both ways. Any other type gets nothing.
 */
using Mothership.GUI.Social;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

internal sealed class NotificationsBoxBinder : IGameObjectReceiver
{
    [Inject]
    internal IContainer Container
    { private get; set; }

    [Inject]
    internal IContextNotifer ContextNotifier
    { private get; set; }

    public void ReceiveGameObject(GameObject gameObject)
    {
        NotificationsBoxView component = gameObject.GetComponent<NotificationsBoxView>();
        switch (component.notificationsBoxType)
        {

            case NotificationsBoxType.Clan:
            {
                component.SetViewName(StringLookup.Lookup(1458702413));
                // The presenter receives its dependencies before it is registered or handed to the
                // view.
                ClanNotificationsPresenter controller = this.Container.Inject<ClanNotificationsPresenter>(new ClanNotificationsPresenter());
                ContextNotifier.AddFrameworkDestructionListener(controller);
                component.InjectController(controller);
                controller.SetNotificationsBox(component);
                break;
            }
            case NotificationsBoxType.Friend:
            {
                component.SetViewName(StringLookup.Lookup(1458716883));
                NotificationsBoxPresenter2 controller = this.Container.Inject<NotificationsBoxPresenter2>(new NotificationsBoxPresenter2());
                ContextNotifier.AddFrameworkDestructionListener(controller);
                component.InjectController(controller);
                controller.SetNotificationsBox(component);

                break;
            }
        }
    }
}
