using System.Collections;
using Mothership;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Copies the community robot given through Inject into a new garage slot, with no cubes bought:
/// the server grants the robot, then the garage is reloaded and shown with it.
/// </summary>
internal sealed class CopyRobotCommand : IInjectableCommand<CommunityItemState>, ICommand
{
	private CommunityItemState communityItem;

	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

	[Inject]
	internal LoadingScreenController LoadingIndicator { private get; set; }

	[Inject]
	internal GarageMediator Garage { private get; set; }

	[Inject]
	internal ScreenNavigator ScreenNavigator { private get; set; }

	public ICommand Inject(CommunityItemState item)
	{
		communityItem = item;
		return this;
	}

	public void Execute()
	{
		TaskRunner.Instance.Run(CopyRobot());
	}

	private IEnumerator CopyRobot()
	{
		LoadingIndicator.Show(StringLookup.Lookup(1458707160), false);
		RobotGrantRequest grantRequest = RequestFactory.Create<RobotGrantRequest, int>(communityItem.GetItem().GetId());
		TaskService grantTask = new TaskService((IAnswerOnComplete)grantRequest);
		yield return grantTask;
		if (!grantTask.succeeded)
		{
			LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
			ErrorReporter.pdf(grantTask.behaviour);
			yield break;
		}
		yield return Garage.ReloadRoutineFactory();
		Garage.RefreshGarageView();
		ScreenNavigator.ShowScreen(GuiScreens.Garage);
		LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
	}
}
