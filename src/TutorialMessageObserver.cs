/*
 * Observer of tutorial message data, built on a gui screen context and adding nothing to the base
 * observer.
 */
using Svelto.Observer.IntraNamespace;

sealed class TutorialMessageObserver : Observer<TutorialMessageData>
{
    public TutorialMessageObserver(GuiScreenContext context) : base(context)
    {
    }
}
