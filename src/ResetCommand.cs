/*
 * A command that clears the clan channel by passing null to SetClanChannel on the chat presenter.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ResetCommand : ICommand
{
	[Inject]
	internal SocialChatPresenter ResetService { private get; set; }

	public void Execute()
	{
		this.ResetService.SetClanChannel(null);
	}
}
