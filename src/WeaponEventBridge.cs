/*
 * Relays events from four injected services to its own subscriber lists, dropping any event whose
 * player id is the local player. Subscriptions are made in OnDependenciesInjected and removed,
 * with the same handlers, in OnFrameworkDestroyed. Raise methods for buff toggles, value changes
 * and id changes call subscribers directly, with no filtering. Two textures and their rect maps
 * are stored for callers to read.
 */
using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Simulation.TeamBuff;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

internal sealed class WeaponEventBridge: IInitialize, IWaitForFrameworkDestruction
{
	#region Constructor and IInitialize
	public WeaponEventBridge()
	{
		// These five delegates start as no-ops, so they can be invoked without null checks.
		// _onValueChanged and _onIdChanged get no starting delegate, so their raise methods test
		// for null.
		_onFire = (a, b, c, d) => { };
		_onTargetDestroyed = a => {};
		_onDamageTaken = (a, b, c) => { };
		_onBuffToggled = (a, b) => { };
		_onCubeBuffChanged = (a, b) => { };
	}

	[Inject]
	public HitRegistrar FireService { private get; set; }

	[Inject]
	public TargetLockTracker TargetService { private get; set; }

	[Inject]
	internal RatingTracker WeaponService { private get; set; }

	[Inject]
	internal PlayerCubesBuffedObserver2 PlayerCubesObserver { private get; set; }

	public void AddFireHandler(Action<int, uint, uint, bool> callback)
	{
		_onFire += callback;
	}

	public void RemoveFireHandler(Action<int, uint, uint, bool> callback)
	{
		_onFire -= callback;
	}

	public void AddTargetDestroyedHandler(Action<int> callback)
	{
		_onTargetDestroyed += callback;
	}

	public void RemoveTargetDestroyedHandler(Action<int> callback)
	{
		_onTargetDestroyed -= callback;
	}

	public void AddDamageTakenHandler(Action<int, float, bool> callback)
	{
		_onDamageTaken += callback;
	}

	public void RemoveDamageTakenHandler(Action<int, float, bool> callback)
	{
		_onDamageTaken -= callback;
	}
	
	public void AddBuffToggledHandler(Action<int, bool> callback)
	{
		_onBuffToggled += callback;
	}

	public void RemoveBuffToggledHandler(Action<int, bool> callback)
	{
		_onBuffToggled -= callback;
	}
			
	public void AddCubeBuffChangedHandler(Action<int, bool> callback)
	{
		_onCubeBuffChanged += callback;
	}

	public void RemoveCubeBuffChangedHandler(Action<int, bool> callback)
	{
		_onCubeBuffChanged -= callback;
	}

	public Texture2D GetAtlasTexture()
	{
		// Returns null until SetAtlases has been called; the same holds for the other three atlas
		// and icon getters.
		return _wholeTeamIdentityBoxAtlas;
	}

	public IDictionary<string, Rect> GetAtlasRects()
	{
		return _wholeTeamIdentityBoxAtlasRects;
	}

	public Texture2D GetIconTexture()
	{
		return _otherTeamIdentityBoxAtlas;
	}

	public IDictionary<string, Rect> GetIconRects()
	{
		return _otherTeamIdentityBoxAtlasRects;
	}

	void IInitialize.OnDependenciesInjected()
	{
		// Requires all four services to be injected first. Each subscription here has a matching
		// removal in OnFrameworkDestroyed.
		FireService.AddTargetRegistered(HandleTargetRegistered);
		WeaponService.AddRatingListener(HandleRatingChanged);
		WeaponService.AddHitListener(HandleHit);
		PlayerCubesObserver.AddAction(HandlePlayerCubeBuffed);
	}

	public void RaiseBuffToggled(int cubeId, bool enabled)
	{
		// Calls subscribers directly, with no local-player filter.
		_onBuffToggled(cubeId, enabled);
	}

	internal void SetAtlases(Texture2D wholeTeamIdentityBoxAtlas, IDictionary<string, Rect> wholeTeamIdentityBoxAtlasRects, Texture2D otherTeamIdentityBoxAtlas, IDictionary<string, Rect> otherTeamIdentityBoxAtlasRects)
	{
		_wholeTeamIdentityBoxAtlas = wholeTeamIdentityBoxAtlas;
		_wholeTeamIdentityBoxAtlasRects = wholeTeamIdentityBoxAtlasRects;
		_otherTeamIdentityBoxAtlas = otherTeamIdentityBoxAtlas;
		_otherTeamIdentityBoxAtlasRects = otherTeamIdentityBoxAtlasRects;
	}

	void HandleHit(int targetId, TargetType targetType, int playerId, float damage)
	{
		// Hits whose player id is local are dropped. The third argument tells subscribers whether
		// the hit target itself is local.
		if(!TargetService.IsLocalTarget(TargetType.Player, playerId))
			_onDamageTaken(playerId, damage, TargetService.IsLocalTarget(targetType, targetId));
	}

	void HandleRatingChanged(int playerId, uint rating, bool changed)
	{
		if (!TargetService.IsLocalTarget (TargetType.Player, playerId)) {
			// The rating is passed as both the second and the third argument.
			_onFire (playerId, rating, rating, changed);
		}
	}

	void HandleTargetRegistered(int playerId)
	{
		// A registered target whose id is not the local player is forwarded to the
		// target-destroyed subscribers.
		if (!TargetService.IsLocalTarget(TargetType.Player, playerId)){
			_onTargetDestroyed(playerId);
		}
	}

	void HandlePlayerCubeBuffed(ref PlayerCubesBuffedDependency playerCubesBuffedDependency)
	{
		// The flag is true only when buffAmount exceeds 1, so an amount of exactly 1 reports
		// false.
		if (!TargetService.IsLocalTarget(TargetType.Player, playerCubesBuffedDependency.playerId))
			_onCubeBuffChanged(playerCubesBuffedDependency.playerId, playerCubesBuffedDependency.buffAmount > 1);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		FireService.RemoveTargetRegistered(HandleTargetRegistered);
		WeaponService.RemoveRatingListener(HandleRatingChanged);
		WeaponService.RemoveHitListener(HandleHit);
		PlayerCubesObserver.RemoveAction(HandlePlayerCubeBuffed);
	}
	#endregion

	public void AddValueChangedHandler(Action<int, uint> callback)
	{
		_onValueChanged += callback;
	}

	public void RemoveValueChangedHandler(Action<int, uint> callback)
	{
		_onValueChanged -= callback;
	}

	public void AddIdChangedHandler(Action<int> callback)
	{
		_onIdChanged += callback;
	}

	public void RemoveIdChangedHandler(Action<int> callback)
	{
		_onIdChanged -= callback;
	}

	public void RaiseValueChanged(int cubeId, uint value)
	{
		// Does nothing when no one has subscribed, because this delegate has no no-op default.
		if (_onValueChanged != null)
			_onValueChanged(cubeId, value);
	}

	public void RaiseIdChanged(int cubeId)
	{
		if (_onIdChanged != null)
			_onIdChanged(cubeId);
	}

	Action<int, uint, uint, bool> _onFire;
	Action<int> _onTargetDestroyed;
	Action<int, float, bool> _onDamageTaken;
	Action<int, bool> _onBuffToggled;
	Action<int, bool> _onCubeBuffChanged;
	Texture2D _wholeTeamIdentityBoxAtlas;
	IDictionary<string, Rect> _wholeTeamIdentityBoxAtlasRects;
	Texture2D _otherTeamIdentityBoxAtlas;
	IDictionary<string, Rect> _otherTeamIdentityBoxAtlasRects;
	Action<int, uint> _onValueChanged;
	Action<int> _onIdChanged;
}
