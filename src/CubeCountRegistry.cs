/*
 * Tracks, per cube type ID, an owned count and a reserved amount, and tells listeners how many
 * cubes of a type are still available. On framework initialization it requests the counts.
 * OnCountsLoaded builds the reservations, applies the counts, runs any callbacks queued while
 * loading, then requests the set of dirty types. Dirty types are types newly seen in the counts;
 * the set is saved through a request whenever it changes and loses an entry when that type is
 * first reserved. Reload repeats the count request behind a loading screen but keeps the existing
 * reservations. Most getters use _counts and _reserved without null checks, so they must not run
 * before the first load.
 */
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class CubeCountRegistry : AppConfig, IWaitForFrameworkInitialization {
	/// <summary>
	/// Starts as a no-op so it can be invoked without a null check; the uint passed is the
	/// available capacity from AddCount, SetCubeCount and ChangeReserved, but the raw count from
	/// ApplyCounts and OnDirtyTypesLoaded.
	/// </summary>
	private Action<CubeTypeID, uint> _countChanged = (cubeType, count) => { };
	/// <summary>
	/// Reused buffer: GetChangedCounts clears and refills it, so a returned dictionary is
	/// overwritten by the next call.
	/// </summary>
	private Dictionary<uint, uint> _changedCounts = new Dictionary<uint, uint>();
	/// <summary>
	/// Null until the first load completes; HasCube and every getter that calls it dereference it.
	/// </summary>
	private Dictionary<uint, uint> _counts;
	private Action _onLoaded = () => { };
	/// <summary>
	/// Expected to hold an entry for every key in _counts; AddCount, SetCubeCount and ApplyCounts
	/// add zero entries for new types.
	/// </summary>
	private Dictionary<uint, uint> _reserved;
	private readonly Action<ServiceBehaviour> _onServiceError;
	private HashSet<uint> _dirtyTypes = new HashSet<uint>();
	private GameObject _loadingScreen;

	public CubeCountRegistry() {
		_onServiceError = ShowErrorDialog;
	}

	[Inject]
	public IServiceRequestFactory ServiceRequestFactory { private get; set; }

	[Inject]
	public IGameObjectFactory GameObjectFactory { private get; set; }

	public void SubscribeCubeAdded(Action<CubeTypeID, uint> listener) {
		_countChanged += listener;
	}

	public void SubscribeCubeRemoved(Action<CubeTypeID, uint> listener) {
		_countChanged -= listener;
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized() {
		IServiceRequest request = ServiceRequestFactory.Create<GetCriticalAssetsRequest>().SetAnswer(new ServiceAnswer<Dictionary<uint, uint>>(OnCountsLoaded, _onServiceError));
		request.Execute();
	}

	/// <summary>
	/// Runs the callback at once if counts are loaded; otherwise it is queued and runs after the
	/// next load or reload, which then empties the queue.
	/// </summary>
	public void SubscribeChanged(Action onLoaded) {
		if (_counts != null) {
			onLoaded();
		} else {
			_onLoaded += onLoaded;
		}
	}

	/// <summary>
	/// Returns the live set, not a copy, so callers see later changes.
	/// </summary>
	public HashSet<uint> GetUnlockedIds() {
		return _dirtyTypes;
	}

	public void SetDirtyTypes(HashSet<uint> dirtyTypes) {
		_dirtyTypes = dirtyTypes;
	}

	/// <summary>
	/// ReloadContext binds the optional callback to the answer; on success OnReloaded applies the
	/// counts without rebuilding _reserved, and dirty types are loaded again.
	/// </summary>
	public void Reload(Action onComplete = null) {
		ReloadContext context = new ReloadContext();
		context.callback = onComplete;
		context.owner = this;
		ShowLoadingScreen();
		IServiceRequest request = ServiceRequestFactory.Create<GetCriticalAssetsRequest>().SetAnswer(new ServiceAnswer<Dictionary<uint, uint>>(context.HandleCountsLoaded, _onServiceError));
		request.Execute();
	}

	public uint GetCubeCount(CubeTypeID cubeType) {
		uint count = 0u;
		if (HasCube(cubeType)) {
			count = _counts[cubeType.ID];
		}
		return count;
	}

	/// <summary>
	/// Lists each type whose count exceeds its reservation, with the surplus: count 5 and reserved
	/// 3 gives 2, while count 3 and reserved 3 is left out. It indexes _reserved directly, so every
	/// counted type needs a reservation entry.
	/// </summary>
	public Dictionary<uint, uint> GetChangedCounts() {
		_changedCounts.Clear();
		foreach (KeyValuePair<uint, uint> entry in _counts) {
			uint reserved = _reserved[entry.Key];
			if (entry.Value > reserved) {
				_changedCounts.Add(entry.Key, entry.Value - reserved);
			}
		}
		return _changedCounts;
	}

	/// <summary>
	/// Available = count - reserved, with a missing reservation taken as 0. For example, 5 owned
	/// and 2 reserved gives 3. When reserved exceeds count, the unsigned subtraction would wrap, so
	/// the case is logged with the user name and type ID and 0 is returned.
	/// </summary>
	public uint GetCubeCapacity(CubeTypeID cubeType) {
		uint available = 0u;
		if (HasCube(cubeType)) {
			uint count = _counts[cubeType.ID];
			uint reserved = 0u;
			if (_reserved.ContainsKey(cubeType.ID)) {
				reserved = _reserved[cubeType.ID];
			}
			if (count < reserved) {
				string message = string.Format(StringLookup.Lookup(1458751042), Authentication.User.Instance().Username, cubeType.ID.ToString(StringLookup.Lookup(1458751918)));
				Logger.LogError(StringLookup.Lookup(1458751910), message, null, null);
				available = 0u;
			} else {
				available = count - reserved;
			}
		}
		return available;
	}

	/// <summary>
	/// Counterpart of GetCubeCapacity: the number of reserved cubes not covered by the count. For
	/// example, 2 owned and 5 reserved gives 3. The result is 0 when the count covers the
	/// reservation or the type is unknown.
	/// </summary>
	public uint GetDeficit(CubeTypeID cubeType) {
		uint deficit = 0u;
		if (HasCube(cubeType)) {
			uint count = _counts[cubeType.ID];
			uint reserved = _reserved[cubeType.ID];
			if (count < reserved) {
				deficit = reserved - count;
			}
		}
		return deficit;
	}

	public uint GetReserved(CubeTypeID cubeType) {
		uint reserved;
		if (HasCube(cubeType)) {
			reserved = _reserved[cubeType.ID];
		} else {
			reserved = 0u;
		}
		return reserved;
	}

	public void Reserve(CubeTypeID cubeType, uint amount) {
		ChangeReserved(cubeType, (int)amount);
	}

	public void ReserveOne(CubeTypeID cubeType) {
		Reserve(cubeType, 1u);
	}

	public void Release(CubeTypeID cubeType) {
		ChangeReserved(cubeType, -1);
	}

	/// <summary>
	/// Keys are copied to a list first so the dictionary can be written while looping. Listeners
	/// are not notified.
	/// </summary>
	public void ReleaseAll() {
		List<uint> keys = new List<uint>(_reserved.Keys);
		foreach (uint key in keys) {
			_reserved[key] = 0u;
		}
	}

	/// <summary>
	/// A type seen for the first time also gets a zero reservation, so later _reserved lookups
	/// succeed.
	/// </summary>
	public void AddCount(CubeTypeID cubeType, uint amount) {
		if (_counts.ContainsKey(cubeType.ID)) {
			_counts[cubeType.ID] += amount;
		} else {
			_counts.Add(cubeType.ID, amount);
			_reserved.Add(cubeType.ID, 0u);
		}
		_countChanged(cubeType, GetCubeCapacity(cubeType));
	}

	/// <summary>
	/// A type with no reservation entry yet gets a zero reservation and is marked dirty, and the
	/// dirty set is saved.
	/// </summary>
	public void SetCubeCount(CubeTypeID cubeType, uint count) {
		_counts[cubeType.ID] = count;
		if (!_reserved.ContainsKey(cubeType.ID)) {
			_reserved[cubeType.ID] = 0u;
			_dirtyTypes.Add(cubeType.ID);
			SaveDirtyTypes();
		}
		_countChanged(cubeType, GetCubeCapacity(cubeType));
	}

	public bool HasCube(CubeTypeID cubeType) {
		return _counts.ContainsKey(cubeType.ID);
	}

	/// <summary>
	/// Works in signed arithmetic and clamps the result at 0, so releasing with nothing reserved
	/// gives 0 instead of wrapping. For example, 0 + (-1) = -1, which is clamped to 0. A positive
	/// delta clears the type's dirty mark and saves the set.
	/// </summary>
	private void ChangeReserved(CubeTypeID cubeType, int delta) {
		int reserved = (int)_reserved[cubeType.ID];
		reserved += delta;
		_reserved[cubeType.ID] = (uint)Mathf.Clamp(reserved, 0, reserved);
		if (_dirtyTypes.Contains(cubeType.ID) && delta > 0) {
			_dirtyTypes.Remove(cubeType.ID);
			SaveDirtyTypes();
		}
		_countChanged(cubeType, GetCubeCapacity(cubeType));
	}

	private void OnCountsLoaded(Dictionary<uint, uint> counts) {
		HideLoadingScreen();
		// Reservations start as a copy of the loaded counts, so right after the first load each
		// type's capacity is 0. _reserved must exist before ApplyCounts, which reads it.
		_reserved = new Dictionary<uint, uint>(counts);
		ApplyCounts(counts);
		_onLoaded();
		_onLoaded = () => { };
		LoadDirtyTypes();
	}

	private void LoadDirtyTypes() {
		IServiceRequest request = ServiceRequestFactory.Create<ILoadDirtyCubeTypesRequest>().SetAnswer(new ServiceAnswer<HashSet<uint>>(OnDirtyTypesLoaded, _onServiceError));
		request.Execute();
	}

	private void SaveDirtyTypes() {
		RequestBase request = ServiceRequestFactory.Create<RequestBase>();
		request.Inject(_dirtyTypes);
		request.Execute();
	}

	/// <summary>
	/// Refills the existing set rather than replacing it, so the set returned by GetUnlockedIds
	/// stays current, then re-notifies each type with its raw count.
	/// </summary>
	private void OnDirtyTypesLoaded(HashSet<uint> dirtyTypes) {
		_dirtyTypes.Clear();
		_dirtyTypes.UnionWith(dirtyTypes);
		foreach (KeyValuePair<uint, uint> entry in _counts) {
			_countChanged(new CubeTypeID(entry.Key), entry.Value);
		}
	}

	private void ShowLoadingScreen() {
		// Builds a new object on each call and overwrites the field, so only the latest screen is
		// destroyed by HideLoadingScreen.
		_loadingScreen = GameObjectFactory.Build(StringLookup.Lookup(1458751991));
		_loadingScreen.name = StringLookup.Lookup(1458751953);
		_loadingScreen.SetActive(true);
	}

	private void HideLoadingScreen() {
		UnityEngine.Object.Destroy(_loadingScreen);
	}

	/// <summary>
	/// The dialog's alternative action, ShowAlternative, replaces the loading screen and reruns the
	/// failed request's main behaviour.
	/// </summary>
	private void ShowErrorDialog(ServiceBehaviour behaviour) {
		ErrorDialogContext context = new ErrorDialogContext();
		context.error = behaviour;
		context.owner = this;
		ErrorReporter.pdg(new DialogOptions(context.error.errorTitle, context.error.errorBody, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458751941)), context.error.alternativeText, context.ShowAlternative, context.error.Alternative), null, true);
	}

	private void OnReloaded(Action callback, Dictionary<uint, uint> counts) {
		HideLoadingScreen();
		ApplyCounts(counts);
		if (callback != null) {
			callback();
		}
		_onLoaded();
		_onLoaded = () => { };
	}

	private void ApplyCounts(Dictionary<uint, uint> counts) {
		// Keeps the passed dictionary itself, so later AddCount and SetCubeCount calls write into
		// it. Types without a reservation get 0 and are marked dirty, and the set is saved on
		// every apply.
		_counts = counts;
		foreach (KeyValuePair<uint, uint> entry in counts) {
			if (!_reserved.ContainsKey(entry.Key)) {
				_reserved.Add(entry.Key, 0u);
				_dirtyTypes.Add(entry.Key);
			}
		}
		SaveDirtyTypes();
		// Listeners receive raw counts here, not available counts as they do in AddCount and
		// SetCubeCount.
		foreach (KeyValuePair<uint, uint> entry in _counts) {
			_countChanged(new CubeTypeID(entry.Key), entry.Value);
		}
	}

	private sealed class ReloadContext {
		internal Action callback;
		internal CubeCountRegistry owner;

		internal void HandleCountsLoaded(Dictionary<uint, uint> counts) {
			owner.OnReloaded(callback, counts);
			owner.LoadDirtyTypes();
		}
	}

	private sealed class ErrorDialogContext {
		internal ServiceBehaviour error;
		internal CubeCountRegistry owner;

		internal void ShowAlternative() {
			owner.HideLoadingScreen();
			owner.ShowLoadingScreen();
			error.MainBehaviour();
		}
	}
}
