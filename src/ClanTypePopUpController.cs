/// <summary>
/// Pop-up list for picking a clan type. It reports each choice upward as a PopUpListChanged
/// message.
/// </summary>
internal sealed class ClanTypePopUpController : GuiComponentBase
{
	private Robocraft.GUI.GenericPopUpListComponentView view;
	/// <summary>
	/// Starts as Open until the user picks a type.
	/// </summary>
	private ClanTypeDataContainer clanTypeData = new ClanTypeDataContainer(SocialServiceLayer.ClanType.Open);
	private int componentIndex;
	private int elementIndex;
	public override ComponentView GetView()
	{
		return this.view;
	}
	public override void HandleMessage(Robocraft.GUI.GenericComponentMessage message)
	{
		// The selection is copied from the target only for message 0 when the target has data. The
		// base handler always runs.
		if (message.Message == 0 && this.GetTarget() != null && this.GetTarget().GetCount(0) != 0)
		{
			string currentSelection = this.GetTarget().GetData<string>(this.componentIndex, this.elementIndex);
			this.view.SetCurrentSelection(currentSelection);
		}
		base.HandleMessage(message);
	}
	internal void SetSelection(int component, int element)
	{
		this.componentIndex = component;
		this.elementIndex = element;
	}
	public void OnClanTypeSelected(int clanType)
	{
		// The int from the view is cast to ClanType without a range check.
		this.clanTypeData.PackData<SocialServiceLayer.ClanType>((SocialServiceLayer.ClanType)clanType);
		this.view.BubbleMessageUp(new Robocraft.GUI.GenericComponentMessage(Robocraft.GUI.MessageType.PopUpListChanged, string.Empty, this.GetName(), this.clanTypeData));
	}
	public override void SetView(ComponentView componentView)
	{
		this.view = (componentView as Robocraft.GUI.GenericPopUpListComponentView);
	}
}
