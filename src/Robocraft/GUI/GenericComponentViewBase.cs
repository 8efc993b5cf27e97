using Svelto.SignalChain;
using UnityEngine;

namespace Robocraft.GUI
{
    /// <summary>
    /// The view half of a generic GUI component. It passes on to its component every message it
    /// hears that is addressed to that component or to nobody, and every one to a component that
    /// has no name (the battle experience's and brawl details' labels): those broadcast down to it and
    /// those bubbled up from the objects below, for which it is the chain root. The component's
    /// own messages go up to the chain root above it.
    /// </summary>
    internal abstract class GenericComponentViewBase : MonoBehaviour, ComponentView, IChainRoot
    {
        protected ComponentBase2 component;

        public virtual void Setup()
        {
        }

        public void SetComponent(ComponentBase2 newComponent)
        {
            component = newComponent;
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public void AnchorThisElementUnder(IAnchorUISource source)
        {
            AnchorThisElementUnder(source.GetAnchorSource());
        }

        public void AnchorThisElementUnder(UIRect anchor)
        {
            ReparentOnly(anchor.transform);
            UIRect rect = GetComponent<UIRect>();
            if (rect != null)
            {
                rect.SetAnchor(anchor.transform);
            }
        }

        public void ReparentOnly(Transform parent)
        {
            transform.parent = parent;
            transform.localScale = Vector3.one;
        }

        public void Listen(object message)
        {
            GenericComponentMessage componentMessage = message as GenericComponentMessage;
            if (componentMessage == null || componentMessage.IsConsumed || component == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(componentMessage.Target) || string.IsNullOrEmpty(component.GetName()) || componentMessage.Target == component.GetName())
            {
                component.HandleMessage(componentMessage);
            }
        }

        /// <summary>
        /// Starts at the parent, so the component does not hear its own message again.
        /// </summary>
        public void BubbleMessageUp(GenericComponentMessage message)
        {
            if (transform.parent != null)
            {
                new BubbleSignal<IChainRoot>(transform.parent).Dispatch(message);
            }
        }

        protected string GetComponentName()
        {
            return component != null ? component.GetName() : string.Empty;
        }
    }
}
