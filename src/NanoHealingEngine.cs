/*
 * Gives each player a single nano healer at a time. A heal event claims the player when no healer
 * is set, and a matching healer's event extends a priority end time taken from its weapon stats. A
 * coroutine started by Ready clears the healer once that time has passed, which lets another
 * healer claim the player.
 */
using System.Collections;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.Observer.InterNamespace;
using Svelto.Tasks;

internal sealed class NanoHealingEngine : WeaponStatsLoader, IQueryableNodeEngine, ICallBackOnAddEngine, IWaitForFrameworkDestruction
{
	/// <summary>
	/// Subscribes to heal events at construction. OnFrameworkDestroyed removes the same handler.
	/// </summary>
	public NanoHealingEngine(ObservableEventObserver observer)
	{
		this.observer = observer;
		this.observer.AddAction(new ObserverAction<GridPosition>(this.OnNanoHealed));
	}

	private IEngineNodeDB GetNodesDB()
	{
		return this.engineNodesDB;
	}

	public IEngineNodeDB nodesDB
	{
		set
		{
			this.engineNodesDB = value;
		}
	}

	public void OnFrameworkDestroyed()
	{
		this.observer.RemoveAction(new ObserverAction<GridPosition>(this.OnNanoHealed));
	}

	/// <summary>
	/// The event packs ids into a GridPosition: Y is the healed player's node id, X the healer id
	/// and Z the index into weaponStats.
	/// </summary>
	private void OnNanoHealed(ref GridPosition healEvent)
	{
		PlayerNode9 playerNode = null;
		if (this.GetNodesDB().TryQueryNode<PlayerNode9>(healEvent.Y, out playerNode))
		{
			// -1 means no healer, so the first healer to arrive claims the player.
			if (playerNode.PlayerState.GetHealerId() == -1)
			{
				playerNode.PlayerState.SetHealerId(healEvent.X);
			}
			// The check runs after a possible claim, so a first-time healer also sets the end time
			// in the same call. For example, with a priority time of 3 and a level time of 10, the
			// end time becomes 13.
			if (playerNode.PlayerState.GetHealerId() == healEvent.X)
			{
				float nanoHealingPriorityTime = this.weaponStats[healEvent.Z].nanoHealingPriorityTime;
				playerNode.PlayerState.SetHealingPriorityEndTime(UnityEngine.Time.timeSinceLevelLoad + nanoHealingPriorityTime);
			}
		}
	}

	public void Ready()
	{
		TaskRunner.Instance.AllocateNewTaskRoutine().SetScheduler(StandardSchedulers.coroutineScheduler).SetEnumerator(this.DecayHealingPriority()).Start(null, null);
	}

	/// <summary>
	/// Runs forever and checks every player node once per frame. It releases only healers whose end
	/// time has passed.
	/// </summary>
	private IEnumerator DecayHealingPriority()
	{
		while (true)
		{
			FasterReadOnlyListCast<INode, PlayerNode9> nanoHealingNodes = this.GetNodesDB().QueryNodes<PlayerNode9>();
			for (int i = 0; i < nanoHealingNodes.Count; i++)
			{
				PlayerNode9 playerNode = nanoHealingNodes[i];
				PlayerStatsBase playerState = playerNode.PlayerState;
				if (playerState.GetHealerId() != -1 && UnityEngine.Time.timeSinceLevelLoad > playerState.GetHealingPriorityEndTime())
				{
					playerState.SetHealerId(-1);
				}
			}
			yield return null;
		}
	}

	private IEngineNodeDB engineNodesDB;

	private ObservableEventObserver observer;
}
