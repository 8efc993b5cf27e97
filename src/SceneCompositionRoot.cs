/*
 * Wires up the chat UI once its game object arrives. It binds and builds four chat presenters,
 * injects the matching views found under the object, and pairs each presenter with its view. It
 * then connects the chat window to a ClanMemberList built from the window's channels. OnViewReady
 * is called last, after the view, the mode controller and the tab source are all set.
 */
#region Using Directives

using Robocraft.GUI;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

#endregion

sealed class SceneCompositionRoot : IGameObjectReceiver
{
    [Inject]
    internal IGameObjectFactory GameObjectFactory {
        private get {
            return gameObjectFactory;
        }

        set {
            gameObjectFactory = value;
        }
    }

    [Inject]
    internal IContainer Container {
        private get {
            return container;
        }

        set {
            container = value;
        }
    }

    [Inject]
    internal SocialChatPresenter ChatWindows {
        private get {
            return chatWindows;
        }

        set {
            chatWindows = value;
        }
    }

    public void ReceiveGameObject(GameObject o)
    {
        Container.BindSelf<ChatInputPresenter>();
        Container.BindSelf<ChatHistoryController>();
        Container.BindSelf<ChatFilterPresenter>();
        Container.BindSelf<ChatChannelTagPresenter>();

        var tabController = Container.Build<ChatFilterPresenter>();
        var inputWorkflow = Container.Build<ChatInputPresenter>();
        var historyWorkflow = Container.Build<ChatHistoryController>();
        var tagWorkflow = Container.Build<ChatChannelTagPresenter>();

        // The true argument includes inactive children, so views under hidden objects are still
        // found.
        var chatView = Container.Inject(o.GetComponentInChildren<ChatView>(true));
        chatView.SetVisible(false);
        ChatFilterView chatFilterView = Container.Inject(chatView.GetComponentInChildren<ChatFilterView>(true));
        ChatInputView chatInputView = Container.Inject(chatView.GetComponentInChildren<ChatInputView>(true));
        ChatHistoryView chatHistoryView = Container.Inject(chatView.GetComponentInChildren<ChatHistoryView>(true));
        ChatChannelTagView chatChannelTagView = Container.Inject(chatView.GetComponentInChildren<ChatChannelTagView>(true));

        tabController.SetView(chatFilterView);

        inputWorkflow.SetView(chatInputView);

        historyWorkflow.SetChatView(chatHistoryView);

        tagWorkflow.SetView(chatChannelTagView);

        ChatWindows.AttachChatView(chatView);
        // The same ClanMemberList instance becomes both the window's mode controller and the
        // filter tabs' source, so both act on one object.
        var chatUIEventsWorkFlow = new ClanMemberList(ChatWindows.ChatChannels);
        ChatWindows.SetModeController(chatUIEventsWorkFlow);
        tabController.SetSource(chatUIEventsWorkFlow);
        ChatWindows.OnViewReady();
    }

    IGameObjectFactory gameObjectFactory;

    IContainer container;

    SocialChatPresenter chatWindows;
}
