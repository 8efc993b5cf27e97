/*
 * Wires the social GUI under a root GameObject, using the injected container and context notifier.
 * It creates an injected SocialPresenter, registers it with the notifier, and links it to the
 * root's SocialGUIView in both directions. Each GuiElementBinder under the root then gets a fresh
 * instance of its factory type. That instance is injected through the container and handed the
 * binder's GameObject.
 */
using System;
using Mothership.GUI.Social;
using Svelto.IoC;
using UnityEngine;

internal sealed class SocialGuiBinder
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IContainer container;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.Context.IContextNotifer contextNotifier;

    [Inject]
    internal IContainer Container
    {
        private get { return this.container; }
        set { this.container = value; }
    }

    [Inject]
    internal Svelto.Context.IContextNotifer ContextNotifier
    {
        private get { return this.contextNotifier; }
        set { this.contextNotifier = value; }
    }

    public void InitializeSocialGui(GameObject root)
    {
        // The root itself must carry a SocialGUIView.
        SocialGUIView socialGUIView = root.GetComponent<SocialGUIView>();
        SocialPresenter presenter = this.Container.Inject<SocialPresenter>(new SocialPresenter());
        presenter.RegisterListeners(this.ContextNotifier);
        socialGUIView.InjectController(presenter);
        presenter.SetView(socialGUIView);
        // GetComponentsInChildren includes the root and, by default, skips inactive objects.
        foreach (GuiElementBinder binder in root.GetComponentsInChildren<GuiElementBinder>())
        {
            GameObject gameObject2 = ((binder as MonoBehaviour).gameObject);
            // The factory type needs a parameterless constructor for Activator.CreateInstance and
            // must implement IGameObjectReceiver for the call below.
            object obj = Activator.CreateInstance(binder.guiElementFactoryType);
            Container.Inject<object>(obj);
            (obj as IGameObjectReceiver).ReceiveGameObject(gameObject2);
        }
    }
}
