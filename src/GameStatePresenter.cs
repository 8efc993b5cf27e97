/*
 * Feeds the ScoreTrackerBase hooks from the world switch controller. A loaded scene counts as
 * authenticated and load progress is the primary weight; the tracker reports itself disabled with
 * zero secondary weight. A session-start event starts the runner, and framework destruction
 * unsubscribes and stops any coroutines on the runner cast to MonoRunner.
 */
using System;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Tasks;

internal sealed class GameStatePresenter : ScoreTrackerBase, IInitialize, IWaitForFrameworkDestruction
{
	[Inject]
	internal SignalEvents EventHub { private get; set; }

	[Inject]
	internal WorldSwitchController ConnectionState { private get; set; }

	protected override bool IsAuthenticated()
	{
		return this.ConnectionState.IsSceneLoaded();
	}

	protected override bool IsEnabled()
	{
		return false;
	}

	protected override float GetPrimaryWeight()
	{
		return this.ConnectionState.GetLoadProgress();
	}

	protected override float GetSecondaryWeight()
	{
		return 0f;
	}

	public void OnDependenciesInjected()
	{
		this.EventHub.AddStarted(new Action<SessionEvent>(this.OnSessionStarted));
	}

	public void OnFrameworkDestroyed()
	{
		this.EventHub.RemoveStarted(new Action<SessionEvent>(this.OnSessionStarted));
		if (base.runner != null)
		{
			((MonoRunner)base.runner).StopAllCoroutines();
		}
	}

	private void OnSessionStarted(SessionEvent sessionEvent)
	{
		this.StartRunner();
	}
}
