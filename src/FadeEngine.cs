/*
 * Animates shader blend values on shot shields for three kinds of request: fade-in, warning and
 * fade-out. Add subscribes to each ShotNode's three request events and Remove unsubscribes, and
 * the handlers only queue the entity id. Each Tick advances fade-ins, then warnings, then
 * fade-outs, looks up the nodes by id, lerps the blend by elapsed over duration and adds
 * Time.deltaTime to the stored elapsed time. Ids that complete go into a finished list, and those
 * ids are taken out of the queue after the loop.
 */
using System;
using Svelto.DataStructures;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class FadeEngine : Svelto.ECS.Internal.INodesEngine, Svelto.ECS.IQueryableNodeEngine, ITickable
{
	private Svelto.ECS.IEngineNodeDB nodesDb;

	/// <summary>
	/// Reused for every warning dispatch; Assign overwrites its id and blend each time.
	/// </summary>
	private FadeRequest fadeRequest = new FadeRequest();

	/// <summary>
	/// Queued ids stay here until their animation completes; a second request for the same id
	/// appends it again.
	/// </summary>
	private FasterList<int> fadeOutIds = new FasterList<int>();

	private FasterList<int> warningIds = new FasterList<int>();

	private FasterList<int> fadeInIds = new FasterList<int>();

	/// <summary>
	/// Ids completed during the current pass, which are removed from the matching queue after that
	/// pass and then cleared.
	/// </summary>
	private FasterList<int> finishedFadeOutIds = new FasterList<int>();

	private FasterList<int> finishedWarningIds = new FasterList<int>();

	private FasterList<int> finishedFadeInIds = new FasterList<int>();

	Svelto.ECS.IEngineNodeDB Svelto.ECS.IQueryableNodeEngine.nodesDB
	{
		set
		{
			this.nodesDb = value;
		}
	}

	public FadeEngine()
	{
	}

	/// <summary>
	/// Declares ShotNode as the only node type this engine receives in Add and Remove.
	/// </summary>
	Type[] Svelto.ECS.Internal.INodesEngine.AcceptedNodes()
	{
		return new Type[]
		{
			typeof(ShotNode)
		};
	}

	public void Add(Svelto.ECS.INode obj)
	{
		if (obj is ShotNode)
		{
			ShotNode shotNode = obj as ShotNode;
			// The handlers receive both view and id but store only the id; the view is fetched
			// again by id on each tick.
			shotNode.shotData.GetFadeInRequest().subscribers += this.OnFadeInRequested;
			shotNode.shotData.GetWarningRequest().subscribers += this.OnWarningRequested;
			shotNode.shotData.GetFadeOutRequest().subscribers += this.OnFadeOutRequested;
		}
	}

	/// <summary>
	/// Ids already queued are not dropped here; a tick skips any id whose node queries fail.
	/// </summary>
	public void Remove(Svelto.ECS.INode obj)
	{
		if (obj is ShotNode)
		{
			ShotNode shotNode = obj as ShotNode;
			shotNode.shotData.GetFadeInRequest().subscribers -= this.OnFadeInRequested;
			shotNode.shotData.GetWarningRequest().subscribers -= this.OnWarningRequested;
			shotNode.shotData.GetFadeOutRequest().subscribers -= this.OnFadeOutRequested;
		}
	}

	/// <summary>
	/// Frame time for all three updates comes from Time.deltaTime, not from the parameter.
	/// </summary>
	public void Tick(float d)
	{
		this.UpdateFadeIn();
		this.UpdateWarnings();
		this.UpdateFadeOut();
	}

	private void OnFadeOutRequested(FadeableView view, int id)
	{
		this.fadeOutIds.Add(id);
	}

	private void OnWarningRequested(FadeableView view, int id)
	{
		this.warningIds.Add(id);
	}

	private void OnFadeInRequested(FadeableView view, int id)
	{
		this.fadeInIds.Add(id);
	}

	private void UpdateFadeIn()
	{
		for (int i = 0; i < this.fadeInIds.Count; i++)
		{
			int id = this.fadeInIds[i];
			ShotNode shotNode;
			RobotDataNode robotNode;
			// An id missing either node is skipped on this tick but stays queued.
			if (this.nodesDb.TryQueryNode<ShotNode>(id, out shotNode) && this.nodesDb.TryQueryNode<RobotDataNode>(id, out robotNode))
			{
				FadeableView view = shotNode.shotData;
				float elapsed = view.GetFadeInElapsed();
				float duration = view.GetFadeInTime();
				Renderer renderer = view.GetShieldRenderer();
				float blend = renderer.material.GetFloat("_BlendForwards");
				// Fade-in has two phases: _BlendForwards rises from 0 to 1 over the fade-in time,
				// then the backwards blend runs until the id finishes. Example: duration 0.5 s and
				// elapsed 0.25 s give a blend of 0.5.
				if (blend < 1f)
				{
					// Elapsed is 0 only on the first frame of the phase, so the start event fires
					// once per fade-in.
					if (elapsed == 0f)
					{
						robotNode.Robot.GetFadeInStartObservable().Dispatch(ref id);
					}
					// Mathf.Lerp clamps its factor to 0..1, so once elapsed passes duration the
					// blend is written as 1 and the next tick moves to the backwards phase.
					blend = Mathf.Lerp(0f, 1f, elapsed / duration);
					renderer.material.SetFloat("_BlendForwards", blend);
					view.SetFadeInElapsed(view.GetFadeInElapsed() + Time.deltaTime);
				}
				else
				{
					this.UpdateBackwardsBlend(ref id, robotNode, view);
				}
			}
		}
		this.RemoveFinishedFadeIns();
	}

	/// <summary>
	/// Lowers _BlendBackwards on the pickup renderer from 1 to 0 over the pickup fade time, raises
	/// it back to 1 over the return time, then zeroes all three timers and marks the id finished.
	/// </summary>
	private void UpdateBackwardsBlend(ref int gridPos, RobotDataNode engineData, FadeableView pickupComponent)
	{
		float elapsed = pickupComponent.GetPickupElapsed();
		Renderer renderer = pickupComponent.GetPickupRenderer();
		float blend = renderer.material.GetFloat("_BlendBackwards");
		float duration = pickupComponent.GetPickupFadeTime();
		// Example: with a pickup fade time of 1 s the blend reaches 0 at elapsed 1; on the next
		// tick both tests fail and control falls to the return stage.
		if (blend > 0f && elapsed <= duration)
		{
			if (elapsed == 0f)
			{
				engineData.Robot.GetPickupBlendStartObservable().Dispatch(ref gridPos);
			}
			blend = Mathf.Lerp(1f, 0f, elapsed / duration);
			renderer.material.SetFloat("_BlendBackwards", blend);
			pickupComponent.SetPickupElapsed(pickupComponent.GetPickupElapsed() + Time.deltaTime);
		}
		else
		{
			elapsed = pickupComponent.GetReturnElapsed();
			float returnDuration = pickupComponent.GetPickupReturnTime();
			// The pickup timer stays past its duration, so later ticks keep landing in this branch
			// while the blend climbs back to 1.
			if (blend < 1f && elapsed <= returnDuration)
			{
				blend = Mathf.Lerp(0f, 1f, elapsed / returnDuration);
				pickupComponent.GetPickupRenderer().material.SetFloat("_BlendBackwards", blend);
				pickupComponent.SetReturnElapsed(pickupComponent.GetReturnElapsed() + Time.deltaTime);
			}
			else
			{
				// Zeroed timers let the elapsed == 0 checks fire again on a later request for this
				// id.
				pickupComponent.SetFadeInElapsed(0f);
				pickupComponent.SetPickupElapsed(0f);
				pickupComponent.SetReturnElapsed(0f);
				this.finishedFadeInIds.Add(gridPos);
			}
		}
	}

	/// <summary>
	/// Removal is done after the update loop because removing from the list during the indexed loop
	/// would shift and skip entries.
	/// </summary>
	private void RemoveFinishedFadeIns()
	{
		for (int i = 0; i < this.finishedFadeInIds.Count; i++)
		{
			this.fadeInIds.Remove(this.finishedFadeInIds[i]);
		}
		this.finishedFadeInIds.FastClear();
	}

	private void UpdateWarnings()
	{
		for (int i = 0; i < this.warningIds.Count; i++)
		{
			int id = this.warningIds[i];
			ShotNode shotNode;
			RobotDataNode robotNode;
			ConfigurableNode configNode;
			// Warnings also need a ConfigurableNode, whose float value is used as the shield
			// lifetime.
			if (this.nodesDb.TryQueryNode<ShotNode>(id, out shotNode) && this.nodesDb.TryQueryNode<RobotDataNode>(id, out robotNode) && this.nodesDb.TryQueryNode<ConfigurableNode>(id, out configNode))
			{
				FadeableView view = shotNode.shotData;
				robotNode.Robot.GetWarningObservable().Dispatch(ref id);
				float lifetime = configNode.adkData.GetFloat();
				float warningTime = view.GetWarningTime();
				Svelto.ECS.Legacy.Dispatcher<FadePayload, FadeRequest> dispatcher = robotNode.Robot.GetWarningParameterObservable();
				Material material = view.GetShieldRenderer().material;
				float elapsed = view.GetWarningElapsed();
				float blend = material.GetFloat("_BlendForwards");
				if (blend < 1f)
				{
					if (elapsed == 0f)
					{
						robotNode.Robot.GetWarningObservable().Dispatch(ref id);
					}
					// The blend rises over the span between the warning time and the lifetime and
					// is also dispatched with the id. Example: lifetime 10 s, warning time 7 s and
					// elapsed 1.5 s give a blend of 0.5.
					blend = Mathf.Lerp(0f, 1f, elapsed / (lifetime - warningTime));
					this.fadeRequest.Assign(id, blend);
					dispatcher.Dispatch(ref this.fadeRequest);
					material.SetFloat("_BlendForwards", blend);
					view.SetWarningElapsed(view.GetWarningElapsed() + Time.deltaTime);
				}
				else
				{
					// Once the blend reaches 1, the end event fires, _BlendForwards drops to 0 so
					// a later fade-out starts from a blend of 0, and the warning timer resets.
					robotNode.Robot.GetWarningEndObservable().Dispatch(ref id);
					material.SetFloat("_BlendForwards", 0f);
					view.SetWarningElapsed(0f);
					this.finishedWarningIds.Add(id);
				}
			}
		}
		this.RemoveFinishedWarnings();
	}

	private void RemoveFinishedWarnings()
	{
		for (int i = 0; i < this.finishedWarningIds.Count; i++)
		{
			this.warningIds.Remove(this.finishedWarningIds[i]);
		}
		this.finishedWarningIds.FastClear();
	}

	private void UpdateFadeOut()
	{
		for (int i = 0; i < this.fadeOutIds.Count; i++)
		{
			int id = this.fadeOutIds[i];
			RobotDataNode robotNode;
			ShotNode shotNode;
			if (this.nodesDb.TryQueryNode<RobotDataNode>(id, out robotNode) && this.nodesDb.TryQueryNode<ShotNode>(id, out shotNode))
			{
				FadeableView view = shotNode.shotData;
				robotNode.Robot.__n84d7dbdcd26c3b3c5cc84a30().Dispatch(ref id);
				robotNode.Robot.__ne31bc8db5a0916f222896aff().Dispatch(ref id);
				float elapsed = view.GetFadeOutElapsed();
				float duration = view.GetFadeOutTime();
				Renderer renderer = view.GetShieldRenderer();
				float blend = renderer.material.GetFloat("_BlendForwards");
				// Example: duration 2 s and elapsed 0.5 s give a blend of 0.75; the fade-out ends
				// on the first tick that reads a blend of 0 or less.
				if (blend > 0f)
				{
					if (elapsed == 0f)
					{
						robotNode.Robot.__n84d7dbdcd26c3b3c5cc84a30().Dispatch(ref id);
						robotNode.Robot.__ne31bc8db5a0916f222896aff().Dispatch(ref id);
					}
					blend = Mathf.Lerp(1f, 0f, elapsed / duration);
					view.GetShieldRenderer().material.SetFloat("_BlendForwards", blend);
					view.SetFadeOutElapsed(view.GetFadeOutElapsed() + Time.deltaTime);
				}
				else
				{
					// Only the fade-out timer resets; the material keeps its final blend of 0.
					view.SetFadeOutElapsed(0f);
					this.finishedFadeOutIds.Add(id);
				}
			}
		}
		this.RemoveFinishedFadeOuts();
	}

	private void RemoveFinishedFadeOuts()
	{
		for (int i = 0; i < this.finishedFadeOutIds.Count; i++)
		{
			this.fadeOutIds.Remove(this.finishedFadeOutIds[i]);
		}
		this.finishedFadeOutIds.FastClear();
	}
}
