/*
 * Command that stores a text through WithName and, on execution, shows it as a chat warning.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ForwardStringCommand : ICommand {
	private string _text;

	[Inject]
	internal SocialChatPresenter Service { private get; set; }

	public ICommand WithName(string text) {
		_text = text;
		return this;
	}

	public void Execute() {
		Service.ShowWarning(_text);
	}
}
