/*
 * Command that sets the chat presenter's clan channel: Inject stores the channel name and Execute
 * passes it on, so Inject must come first.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class ShowMessageCommand : IInjectableCommand<string>, ICommand
{
	[Inject]
	internal SocialChatPresenter MessageBus
	{
		private get
		{
			return this._messageBus;
		}
		set
		{
			this._messageBus = value;
		}
	}

	public ICommand Inject(string channel)
	{
		this._channel = channel;
		return this;
	}

	public void Execute()
	{
		this.MessageBus.SetClanChannel(this._channel);
	}

	SocialChatPresenter _messageBus;

	string _channel;
}
