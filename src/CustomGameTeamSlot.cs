/*
 * Pairs a team choice with its selected and deselected widgets and a selection flag. The flag
 * starts false, and callers set it directly.
 */
using Mothership.GUI.CustomGames;

internal sealed class CustomGameTeamSlot
{
	public UIWidget primaryWidget;
	public UIWidget secondaryWidget;
	public CustomGameTeamChoice teamChoice;
	public bool isSelected;

	public CustomGameTeamSlot(UIWidget selectedWidget, UIWidget deselectedWidget, CustomGameTeamChoice team)
	{
	        this.primaryWidget = selectedWidget;
	        this.secondaryWidget = deselectedWidget;
	        this.teamChoice = team;
	        this.isSelected = false;
	}
}
