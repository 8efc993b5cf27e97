/*
 * Keeps the order of activable weapon slots for the player's machine. When the user id arrives, it
 * shows a loading screen and requests the profile, whose answer replaces the order. Spawned
 * activable cubes are added if missing, and a despawn clears a key once no cube of that item
 * remains. The reorder screen can rewrite the whole order or despawn an item's cubes. Handlers are
 * subscribed after injection and removed at framework destruction.
 */
using System;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class WeaponReorderController : IWaitForFrameworkDestruction, IInitialize
{
#region API
	/// <summary>
	/// Empty until the profile request succeeds and its order replaces it, so the cubes placed
	/// before the answer are ordered in it.
	/// </summary>
	MachineWeaponOrder availableActivableSlots = new MachineWeaponOrder(new int[0]);

	/// <summary>
	/// Decides whether a newly spawned key goes into slot 0 or to the screen's SelectSlot. It
	/// becomes true on the first activable spawn and is recomputed from the order's first key after
	/// a despawn or a profile load.
	/// </summary>
	bool isActivableCubeAttached = false;

	public MachineWeaponOrder GetReorderList()
	{
		return availableActivableSlots;
	}

	[Inject]
	internal CubeEventsSource ItemEvents { private get; set; }
	
	[Inject]
	internal Svelto.ServiceLayer.IServiceRequestFactory ServiceFactory { private get; set; }
	
	[Inject]
	internal WeaponReorderScreen WeaponView { private get; set; }
	
	[Inject]
	internal CubeTypeEvents ButtonEvents { private get; set; }
	
	[Inject]
	internal LoadingFlowController ReorderStore { private get; set; }
	
	[Inject]
	internal ActivableItemTracker ItemSlotService { private get; set; }
	
	[Inject]
	internal LoadingScreenController LoadingScreen { private get; set; }
#endregion API
	
	void IInitialize.OnDependenciesInjected()
	{
		ButtonEvents.icl(new Action<uint>(onUserCreated));
		WeaponView.AddLoadoutChangedListener(new Action<Mothership.WeaponReorderButton[]>(onReorderableSlotsUpdated));
		WeaponView.AddItemDeletedListener(new Action<int>(activeSlotChanged));
		ItemEvents.SubscribeSpawned(new Action<CubeEntity>(onUserEntered));
		ItemEvents.SubscribeDespawned(new Action<CubeEntity>(onMatchStarting));
	}

	/// <summary>
	/// Removes the handlers using fresh delegates that compare equal to the ones added, as
	/// delegates with the same method and target do.
	/// </summary>
	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		ButtonEvents.icm(new Action<uint>(onUserCreated));
		WeaponView.RemoveLoadoutChangedListener(new Action<Mothership.WeaponReorderButton[]>(onReorderableSlotsUpdated));
		WeaponView.RemoveItemDeletedListener(new Action<int>(activeSlotChanged));
		ItemEvents.UnsubscribeSpawned(new Action<CubeEntity>(onUserEntered));
		ItemEvents.UnsubscribeDespawned(new Action<CubeEntity>(onMatchStarting));
	}

	private void onUserCreated(uint myPlayerId)
	{
		LoadingScreen.Show(StringLookup.Lookup(1458727249), false);
		
		// The answer is set before Execute runs. On success, getPreferencesSuccess hides the
		// loading screen; on failure, the lambda hides it and passes the error and
		// getPreferencesService to the reporter.
		IServiceRequest service = ((IAnswerOnComplete<GameSetupData>)ServiceFactory.Create<IProfileRequestUint, uint?>(myPlayerId)).
			SetAnswer(
					  new ServiceAnswer<GameSetupData>(getPreferencesSuccess,
					                            (ServiceBehaviour error) =>
					                            {
					                              LoadingScreen.Hide(StringLookup.Lookup(1458727249));
					                              ErrorReporter.pdf(error, getPreferencesService);
					                            }));
		service.Execute();
	}

	private void onUserEntered(CubeEntity preferencesItemUpdateNotifier)
	{
		PersistentCubeData cubeData = preferencesItemUpdateNotifier.GetCubeData();
		
		ItemDescriptor itemDescriptor = cubeData.itemDescriptor;
		
		if (itemDescriptor != null && itemDescriptor.isActivable)
		{
			int key = ItemKeys.ToItemKey(itemDescriptor);
			
			// A key already in the order keeps its place. With an empty order, spawning item A
			// tries slot 0, and spawning a new item B afterwards calls SelectSlot(B) instead.
			if (!availableActivableSlots.Contains(key))
			{
				if (isActivableCubeAttached)
				{
					WeaponView.SelectSlot(key);
				}
				else
				{
					availableActivableSlots.TrySetWeapon(0, key);
				}
			}
			
			// Set even when the key was already present, so the next new key goes to the view.
			isActivableCubeAttached = true;
		}
	}

	private void onMatchStarting(CubeEntity preferencesItemUpdateNotifier)
	{
		PersistentCubeData cubeData = preferencesItemUpdateNotifier.GetCubeData();
		
		ItemDescriptor itemDescriptor = cubeData.itemDescriptor;
		
		if (itemDescriptor != null && itemDescriptor.isActivable)
		{
			// The key is cleared and the flag recomputed only when no cube of this item remains;
			// while other copies exist, the order is left as it is.
			uint index = ItemSlotService.GetCount(itemDescriptor);
			
			if (index == 0)
			{
				int key = ItemKeys.ToItemKey(itemDescriptor);
				
				availableActivableSlots.ClearWeapon(key);
				
				updateIsActivableCubeAttached();
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the order from the screen: each button not in the Available state puts its key at
	/// the button's own index, so Available buttons leave gaps. The loading flow's start count is
	/// then incremented.
	/// </summary>
	private void onReorderableSlotsUpdated(Mothership.WeaponReorderButton[] slots)
	{
		availableActivableSlots.Clear();
		
		for (int i = 0; i < slots.Length; ++i)
		{
			Mothership.WeaponReorderButton slot = slots[i];
			
			if (slot.buttonState != Mothership.WeaponReorderButton.ButtonStateType.Available)
			{
				int key = slot.itemDescriptorKey;
				
				availableActivableSlots.TrySetWeapon(i, key);
			}
		}
		
		ReorderStore.IncrementStartCount();
	}

	private void activeSlotChanged(int key)
	{
		// A key of zero is ignored and treated as no item.
		if (key != 0)
		{
			ItemEvents.DespawnActivableCubes(key);
		}
	}
	
	private void updateIsActivableCubeAttached()
	{
		// Counts as attached only when the order's first key is positive; a zero or negative key
		// counts as none.
		if (availableActivableSlots.GetFirstItemDescriptorKey() > 0)
		{
			isActivableCubeAttached = true;
		}
		else
		{
			isActivableCubeAttached = false;
		}
	}
	
	private void getPreferencesSuccess(GameSetupData preferences)
	{
		LoadingScreen.Hide(StringLookup.Lookup(1458727249));
		
		// Assignment replaces the whole object, so keys set on the earlier order are not carried
		// over, and the flag is then recomputed from the new order.
		availableActivableSlots = preferences.qualityProfile;
		
		updateIsActivableCubeAttached();
	}
	
	/// <summary>
	/// Shows the same loading screen again; it is handed to the error reporter when the profile
	/// request fails.
	/// </summary>
	private void getPreferencesService()
	{
		LoadingScreen.Show(StringLookup.Lookup(1458727249), false);
	}
}
