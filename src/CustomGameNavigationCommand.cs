/*
 * Requests the custom game session on the task runner and navigates by the result: the custom game
 * screen when a session was retrieved, the play screen in every other case.
 */
using System;
using System.Collections;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class CustomGameNavigationCommand : ICommand {
	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

	[Inject]
	internal LoadingScreenController Session { get; private set; }

	[Inject]
	internal ScreenNavigator Navigation { private get; set; }

	public void Execute() {
		TaskRunner.Instance.Run(new Func<IEnumerator>(RunSession));
	}

	public IEnumerator RunSession() {
		CustomGameSessionRequest request = RequestFactory.Create<CustomGameSessionRequest>();
		TaskService<GameSessionSnapshot> service = new TaskService<GameSessionSnapshot>(request);
		// Yielding the service suspends the coroutine until the request finishes; a failure is
		// reported before falling back to the play screen.
		yield return service;
		if (!service.succeeded) {
			ErrorReporter.pdf(service.behaviour);
			Navigation.ShowScreen(GuiScreens.PlayScreen);
		} else if (service.result.sessionResponse == Services.Web.Photon.CustomGameSessionRetrieveResponse.SessionRetrieved) {
			Navigation.ShowScreen(GuiScreens.CustomGameScreen);
		} else {
			Navigation.ShowScreen(GuiScreens.PlayScreen);
		}
	}
}
