/// <summary>
/// Controller of the clan screen's pop-up; the pop-up's view is handed to it once both are built.
/// </summary>
internal sealed class ClanPopUpController
{
	private Mothership.GUI.Clan.PopUpView _view;

	public void SetView(Mothership.GUI.Clan.PopUpView view)
	{
		_view = view;
	}
}
