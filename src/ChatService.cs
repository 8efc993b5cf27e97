/*
 * Sends a chat request built from a name tag and routes the result to a presenter. SendRequest
 * builds the request through the injected factory. On success it pushes the same tag to the view.
 * On failure it turns the error code into a localized string that the view shows. Both injected
 * properties must be set before SendRequest runs.
 */
using System;
using System.Diagnostics;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ChatService
{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ChatPreferences requestFactory;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SocialChatPresenter chatView;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string pendingText;

        public ChatService()
        {
        }

        [InjectAttribute]
        internal ChatPreferences RequestFactory
        {
            private get => requestFactory;
            set => requestFactory = value;
        }

        [InjectAttribute]
        internal SocialChatPresenter ChatView
        {
            private get => chatView;
            set => chatView = value;
        }

        public string GetPendingText()
        {
            return pendingText;
        }

        public void SetPendingText(string text)
        {
            pendingText = text;
        }

        public void SendRequest(ChatNameTag nameTag)
        {
            ChatServiceRequest request = ((IServiceRequestFactory)RequestFactory).Create<ChatServiceRequest, ChatRequestParams>(new ChatRequestParams()
            {
                Title = nameTag.GetDescription(),
                Description = nameTag.GetDisplayName()
            });
            // The success callback captures nameTag, so the message pushed to the view is the tag
            // that built the request.
            request.SetAnswer(new ServiceAnswer(() => ChatView.PushMessage(nameTag), OnFailed)).Execute();
        }

        private void OnFailed(ServiceBehaviour behaviour)
        {
            // The string table key is the name of the error code within ChatReasonCode. A code
            // that matches no named member gives a null name, and that null is what GetString
            // receives.
            string message = StringTableBase<StringTable>.Instance.GetString(Enum.GetName(typeof(ChatReasonCode), behaviour.errorCode));
            ChatView.ShowError(message);
        }
}
