/*
 * Weak event dispatcher whose listener count is its subclass's event code cast to byte.
 */
using SocialServiceLayer.Photon;

internal abstract class SocialEventCommand<T0> : WeakEventDispatcher<T0>
{
    protected SocialEventCommand()
    {
    }

    public abstract SocialEventCode EventCode();

    public override int GetListenerCount()
    {
        return (byte)this.EventCode();
    }
}
