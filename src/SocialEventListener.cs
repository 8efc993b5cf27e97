/*
 * Routes social event codes and registers itself on the global event bus when constructed.
 */
using SocialServiceLayer.Photon;

internal sealed class SocialEventListener : PhotonEventRouter<SocialEventCode>
{
        public SocialEventListener(IBindingContext context) : base(context)
        {
            GlobalEventBus.Instance().Registry().Register(this);
        }
}
