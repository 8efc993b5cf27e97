/*
 * After injection, creates three service requests and marks each as ready or complete through its
 * setter. It then groups them into one ParallelTaskCollection and appends that collection to the
 * task list from the injected WorldSwitchNotifier. This method only queues the collection; nothing
 * here runs it.
 */
using Svelto.ECS;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class ServiceRequestStarter : IInitialize
{
	[Inject]
	internal WorldSwitchNotifier Scheduler
	{
		private get
		{
			return this.scheduler;
		}
		set
		{
			this.scheduler = value;
		}
	}

	[Inject]
	internal ServiceContext ServiceFactory
	{
		private get
		{
			return this.serviceFactory;
		}
		set
		{
			this.serviceFactory = value;
		}
	}

	public void OnDependenciesInjected()
	{
		ParallelTaskCollection parallelTaskCollection = new ParallelTaskCollection();
		FriendListRequest2 friendListRequest = this.ServiceFactory.Create<FriendListRequest2>();
		friendListRequest.SetIsReady(true);
		ISaveRequest saveRequest = this.ServiceFactory.Create<ISaveRequest>();
		saveRequest.SetSaveComplete(true);
		ClanInvitesRequest clanInvitesRequest = this.ServiceFactory.Create<ClanInvitesRequest>();
		clanInvitesRequest.SetSaveComplete(true);
		// The friend list request is added through an ITask cast, while the other two requests are
		// added as they are.
		parallelTaskCollection.Add(friendListRequest as ITask);
		parallelTaskCollection.Add(saveRequest);
		parallelTaskCollection.Add(clanInvitesRequest);
		this.Scheduler.GetTasks().Add(parallelTaskCollection);
	}

	private WorldSwitchNotifier scheduler;

	private ServiceContext serviceFactory;
}
