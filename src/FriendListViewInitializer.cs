/*
 * Once dependencies are injected, registers the friend list component view and its click handler
 * with the GUI factory. The registration key is read from the string table by the static
 * constructor.
 */
using Robocraft.GUI;
using Svelto.IoC;

internal sealed class FriendListViewInitializer : IInitialize
{
	private GuiComponentFactory viewRegistry;

	public static string viewKey;

	[Inject]
	internal GuiComponentFactory ViewRegistry
	{
		get
		{
			return viewRegistry;
		}
		private set
		{
			viewRegistry = value;
		}
	}

	void IInitialize.OnDependenciesInjected()
	{
		ViewRegistry.RegisterCustomComponent(viewKey, typeof(FriendListComponentView), typeof(ListItemClickHandler));
	}

	static FriendListViewInitializer()
	{
		viewKey = StringLookup.Lookup(1458711467);
	}
}
