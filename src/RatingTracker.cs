/*
 * Tracks a CPU rating for each player and reports it to listeners. A player's rating starts as the
 * sum of the cpuRating of their cubes. Destroyed cubes subtract from it and restored cubes add
 * back. Damaged cubes are kept in a set whose partial damage becomes a fractional penalty. Player
 * events fill, reset and drop the per-player dictionaries. Hit updates report a normalized rating,
 * which is reduced by an idle-penalty scalar loaded from balance settings.
 */
using System;
using Fabric;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;
internal sealed class RatingTracker:IInitialize,IWaitForFrameworkDestruction
{
	[Inject]
	internal PlayerEventHub Events
	{
		private get;
		set;
	}
	[Inject]
	internal IServiceRequestFactory ServiceFactory
	{
		private get;
		set;
	}
	/// <summary>
	/// The compare-exchange loop combines the listener into the delegate field and retries if
	/// another thread changed the field between the read and the swap. The three other listener
	/// methods use the same pattern.
	/// </summary>
	public void AddRatingListener(Action<int,uint,bool> listener)
	{
		Action<int,uint,bool> action=this.ratingChanged;
		Action<int,uint,bool> action2;
		do
		{
			action2=action;
			action=System.Threading.Interlocked.CompareExchange<Action<int,uint,bool>>(ref this.ratingChanged,(Action<int,uint,bool>)Delegate.Combine(action2,listener),action);
		}
		while(action!=action2);
	}
	public void RemoveRatingListener(Action<int,uint,bool> listener)
	{
		Action<int,uint,bool> action=this.ratingChanged;
		Action<int,uint,bool> action2;
		do
		{
			action2=action;
			action=System.Threading.Interlocked.CompareExchange<Action<int,uint,bool>>(ref this.ratingChanged,(Action<int,uint,bool>)Delegate.Remove(action2,listener),action);
		}
		while(action!=action2);
	}
	public void AddHitListener(Action<int,TargetType,int,float> listener)
	{
		Action<int,TargetType,int,float> action=this.hitChanged;
		Action<int,TargetType,int,float> action2;
		do
		{
			action2=action;
			action=System.Threading.Interlocked.CompareExchange<Action<int,TargetType,int,float>>(ref this.hitChanged,(Action<int,TargetType,int,float>)Delegate.Combine(action2,listener),action);
		}
		while(action!=action2);
	}
	public void RemoveHitListener(Action<int,TargetType,int,float> listener)
	{
		Action<int,TargetType,int,float> action=this.hitChanged;
		Action<int,TargetType,int,float> action2;
		do
		{
			action2=action;
			action=System.Threading.Interlocked.CompareExchange<Action<int,TargetType,int,float>>(ref this.hitChanged,(Action<int,TargetType,int,float>)Delegate.Remove(action2,listener),action);
		}
		while(action!=action2);
	}
	/// <summary>
	/// Subscribes to the player lifecycle events and then requests the balance settings that set
	/// the idle-penalty scalar.
	/// </summary>
	void IInitialize.OnDependenciesInjected()
	{
		this.Events.AddRefreshed(new Action<LoadRequest>(this.InitialisePlayer));
		this.Events.AddItemSelected(new Action<ChannelInfo>(this.RemovePlayer));
		this.Events.AddCompleted(new Action<LoadRequest>(this.ResetPlayer));
		this.LoadBalanceSettings();
	}
	/// <summary>
	/// The player must have been initialised, because the cube-set lookup throws for an unknown id.
	/// The rating dictionaries tolerate missing keys.
	/// </summary>
	private void RemovePlayer(ChannelInfo channel)
	{
		int playerId=channel.Index;
		this.currentRatings.Remove(playerId);
		this.baseRatings.Remove(playerId);
		this.damagePenalties.Remove(playerId);
		System.Collections.Generic.HashSet<CubeEntity> damagedCubes=this.damagedCubesByPlayer[playerId];
		damagedCubes.Clear();
		this.damagedCubesByPlayer.Remove(playerId);
	}
	/// <summary>
	/// On success the answer callback stores the scalar. On failure the error is passed to the
	/// reporter and the scalar stays 0.
	/// </summary>
	private void LoadBalanceSettings()
	{
		BalanceRequest balanceRequest=this.ServiceFactory.Create<BalanceRequest>();
		balanceRequest.SetAnswer(new ServiceAnswer<TimingData>(new Action<TimingData>(this.OnBalanceLoaded),delegate(ServiceBehaviour serviceBehaviour)
		{
			ErrorReporter.pdf(serviceBehaviour);
		}));
		balanceRequest.Execute();
	}
	/// <summary>
	/// New delegates built from the same methods compare equal to the subscribed ones, so these
	/// calls remove the earlier subscriptions.
	/// </summary>
	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.Events.RemoveRefreshed(new Action<LoadRequest>(this.InitialisePlayer));
		this.Events.RemoveCompleted(new Action<LoadRequest>(this.ResetPlayer));
		this.Events.RemoveItemSelected(new Action<ChannelInfo>(this.RemovePlayer));
	}
	public uint GetRating(int playerId)
	{
		return this.currentRatings[playerId];
	}
	/// <summary>
	/// The remaining ratio is current rating minus penalty, divided by base rating, then rescaled
	/// against the scalar and clamped at 0. For current 80, penalty 10, base 100 and scalar 0.2:
	/// 70/100 = 0.7, then (0.7-0.2)/0.8 = 0.625.
	/// </summary>
	public float GetNormalizedRating(int playerId)
	{
		var value=((float)this.currentRatings[playerId]-this.damagePenalties[playerId])/(float)this.baseRatings[playerId];
		value=(value-this.idlePenaltyScalar)/(1f-this.idlePenaltyScalar);
		return Mathf.Max(0f,value);
	}
	/// <summary>
	/// Sets both the current and the base rating to the sum over the cubes and clears the penalty.
	/// An existing damaged-cube set is cleared and reused rather than replaced.
	/// </summary>
	private void InitialisePlayer(LoadRequest request)
	{
		var playerId=request.Id;
		var cubes=request.Descriptor.Slots;
		uint num=0u;
		for(int i=0;i<cubes.Count;i++)
		{
			num+=cubes[i].GetCubeData().cpuRating;
		}
		this.currentRatings[playerId]=num;
		this.baseRatings[playerId]=num;
		this.damagePenalties[playerId]=0f;
		if(!this.damagedCubesByPlayer.ContainsKey(playerId))
		{
			this.damagedCubesByPlayer[playerId]=new System.Collections.Generic.HashSet<CubeEntity>();
		}
		else
		{
			this.damagedCubesByPlayer[playerId].Clear();
		}
		this.ratingChanged.Invoke(playerId,num,request.IsVisible);
	}
	/// <summary>
	/// Restores the base rating and clears the damage. InitialisePlayer must have run for this id
	/// first.
	/// </summary>
	private void ResetPlayer(LoadRequest request)
	{
		var playerId=request.Id;
		this.currentRatings[playerId]=this.baseRatings[playerId];
		this.damagePenalties[playerId]=0f;
		this.damagedCubesByPlayer[playerId].Clear();
		this.ratingChanged.Invoke(playerId,this.currentRatings[playerId],request.IsVisible);
	}
	/// <summary>
	/// Restored cubes add their rating back. Healed cubes leave the damaged set only when back at
	/// full health, and the penalty is recomputed only when some cube was healed.
	/// </summary>
	internal void OnTargetHitChanged(int senderId,TargetType targetType,int playerId,FasterList<CubeEntity> restoredCubes,FasterList<CubeEntity> healedCubes)
	{
		this.AddRating(playerId,restoredCubes);
		if(healedCubes.Count>0)
		{
			var set=this.damagedCubesByPlayer[playerId];
			for(int i=0;i<healedCubes.Count;i++)
			{
				var cube=healedCubes[i];
				var maxHealth=cube.GetMaxHealth();
				if(cube.currentHealth==maxHealth)
				{
					set.Remove(cube);
				}
			}
			this.UpdatePenalty(playerId,set);
		}
		this.hitChanged.Invoke(senderId,targetType,playerId,this.GetNormalizedRating(playerId));
	}
	private void AddRating(int playerId,FasterList<CubeEntity> cubes)
	{
		uint num=0u;
		for(int i=0;i<cubes.Count;i++)
		{
			num+=cubes[i].GetCubeData().cpuRating;
		}
		this.currentRatings[playerId]+=num;
	}
	/// <summary>
	/// Destroyed cubes lose their full rating and leave the damaged set, so they are not penalized
	/// twice. Newly damaged cubes are then added, and the penalty is recomputed from the whole set.
	/// </summary>
	internal void UpdateActiveSet(int senderId,int playerId,FasterList<CubeEntity> destroyedCubes,FasterList<CubeEntity> damagedCubes)
	{
		this.SubtractRating(playerId,destroyedCubes);
		if(destroyedCubes.Count>0)
		{
			var set=this.damagedCubesByPlayer[playerId];
			for(int i=0;i<destroyedCubes.Count;i++)
			{
				set.Remove(destroyedCubes[i]);
			}
		}
		if(destroyedCubes.Count>0||damagedCubes.Count>0)
		{
			var set2=this.damagedCubesByPlayer[playerId];
			for(int j=0;j<damagedCubes.Count;j++)
			{
				set2.Add(damagedCubes[j]);
			}
			this.UpdatePenalty(playerId,set2);
		}
		this.hitChanged.Invoke(senderId,TargetType.Player,playerId,this.GetNormalizedRating(playerId));
	}
	private void UpdatePenalty(int playerId,System.Collections.Generic.HashSet<CubeEntity> damagedCubes)
	{
		var num=0f;
		foreach(CubeEntity current in damagedCubes)
		{
			num+=RatingTracker.GetDamagePenalty(current);
		}
		this.damagePenalties[playerId]=num;
	}
	/// <summary>
	/// The penalty is the lost health fraction times the cube's rating. For 25 of 100 health and a
	/// rating of 4: (1 - 0.25) * 4 = 3.
	/// </summary>
	private static float GetDamagePenalty(CubeEntity cube)
	{
		float maxHealth=cube.GetMaxHealth();
		float health=cube.currentHealth;
		var damage=1f-health/maxHealth;
		return damage*(float)cube.GetCubeData().cpuRating;
	}
	private void SubtractRating(int playerId,FasterList<CubeEntity> cubes)
	{
		uint num=0u;
		for(int i=0;i<cubes.Count;i++)
		{
			num+=cubes[i].GetCubeData().cpuRating;
		}
		this.currentRatings[playerId]-=num;
	}
	private void OnBalanceLoaded(TimingData data)
	{
		this.idlePenaltyScalar=data.rate;
	}
	private static void NoRatingChange(int playerId,uint rating,bool isVisible)
	{
	}
	private static void NoHitChange(int senderId,TargetType targetType,int playerId,float rating)
	{
	}
	/// <summary>
	/// Both events start as no-op delegates, so they can be invoked before any listener is added.
	/// </summary>
	private Action<int,uint,bool> ratingChanged=new Action<int,uint,bool>(RatingTracker.NoRatingChange);
	private Action<int,TargetType,int,float> hitChanged=new Action<int,TargetType,int,float>(RatingTracker.NoHitChange);
	private System.Collections.Generic.Dictionary<int,uint> currentRatings=new System.Collections.Generic.Dictionary<int,uint>();
	private System.Collections.Generic.Dictionary<int,uint> baseRatings=new System.Collections.Generic.Dictionary<int,uint>();
	private System.Collections.Generic.Dictionary<int,float> damagePenalties=new System.Collections.Generic.Dictionary<int,float>();
	private System.Collections.Generic.Dictionary<int,System.Collections.Generic.HashSet<CubeEntity>> damagedCubesByPlayer=new System.Collections.Generic.Dictionary<int,System.Collections.Generic.HashSet<CubeEntity>>();
	/// <summary>
	/// Stays 0 until the balance settings arrive, so until then the normalized rating equals the
	/// raw remaining ratio.
	/// </summary>
	private float idlePenaltyScalar;
}
