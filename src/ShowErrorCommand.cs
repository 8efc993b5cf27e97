using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Shows the injected text in the error dialog; closing the dialog does nothing more.
/// </summary>
internal sealed class ShowErrorCommand : IInjectableCommand<string>, ICommand
{
	[Inject]
	internal ErrorDialogPresenter ErrorDialog { private get; set; }

	private string _message;

	public ICommand Inject(string message)
	{
		_message = message;
		return this;
	}

	public void Execute()
	{
		ErrorDialog.ShowErrorDialog(string.Empty, _message, delegate { });
	}
}
