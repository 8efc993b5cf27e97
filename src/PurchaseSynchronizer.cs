/// <summary>
/// Fetches pending purchases from the server and applies them. BeginRetry sets a try budget and
/// starts RetryLoop, which runs SyncLoop until the budget runs out or a non-empty batch arrives.
/// SyncLoop fetches the batch behind a loading screen and hands a successful result to
/// ProcessPurchases. ProcessPurchases applies premium, cube and crate items and may then show the
/// crate and reward screens. The field retriesLeft is shared, and ProcessPurchases zeroes it to end
/// the loop.
/// </summary>
internal sealed class PurchaseSynchronizer {
	int retriesLeft;

	[Svelto.IoC.Inject]
	public Svelto.ServiceLayer.IServiceRequestFactory RequestFactory { private get; set; }
	[Svelto.IoC.Inject]
	public PremiumTimer PremiumStore { private get; set; }
	[Svelto.IoC.Inject]
	public AppConfig CubeCollection { private get; set; }
	[Svelto.IoC.Inject]
	public CrateScreenPresenter CubeStock { private get; set; }
	[Svelto.IoC.Inject]
	public Svelto.ServiceLayer.IServiceRequestFactory PurchaseRequestFactory { private get; set; }
	[Svelto.IoC.Inject]
	internal PromoCodeAwardPresenter SaveStore { private get; set; }
	[Svelto.IoC.Inject]
	internal LoadingScreenController LoadingView { get; private set; }

	System.Collections.IEnumerator RetryLoop ()
	{
		// Post-decrement. Example: BeginRetry(false) gives 1, the check passes once and leaves 0,
		// so one sync runs with no wait. With 10, up to ten syncs run, 5 seconds apart. The
		// counter ends at -1 after the final failed check.
		while (retriesLeft-- > 0)
		{
			yield return SyncLoop();
			if (retriesLeft > 0)
			{
				ShowLoadingScreen();
				yield return new Svelto.Tasks.Enumerators.WaitForSecondsEnumerator(5f);
				HideLoadingScreen();
			}
		}
	}

	public void BeginRetry (bool retryMany)
	{
		if (retryMany)
		{
			retriesLeft = 10;
		}
		else
		{
			retriesLeft = 1;
		}
		// Calling again while a loop is running resets the counter that both loops read.
		TaskRunner.Instance.Run(RetryLoop());
	}

	public System.Collections.IEnumerator SyncLoop ()
	{
		IPurchaseRequestOperation fetchRequest = RequestFactory.Create<IPurchaseRequestOperation>();
		TaskService<Svelto.DataStructures.FasterList<PurchaseRequestData>> fetchTask = new TaskService<Svelto.DataStructures.FasterList<PurchaseRequestData>>(fetchRequest);
		ShowLoadingScreen();
		yield return new TaskWaitSequence(fetchTask, new System.Action(ShowLoadingScreen), new System.Action(HideLoadingScreen)).GetEnumerator();
		HideLoadingScreen();
		if (fetchTask.succeeded)
		{
			yield return ProcessPurchases(fetchTask.result);
		}
	}

	System.Collections.IEnumerator ProcessPurchases (Svelto.DataStructures.FasterList<PurchaseRequestData> purchases)
	{
		Utility.Console.Log(string.Concat((object) StringLookup.Lookup(1458722635), (object) retriesLeft));
		if (purchases.Count > 0)
		{
			// A non-empty batch counts as done and ends RetryLoop after this sync.
			retriesLeft = 0;
			int totalCrates = 0;
			System.Collections.Generic.Dictionary<string, object> cubesAwarded = null;
			for (int i = 0; i < purchases.Count; i++)
			{
				PurchaseRequestData purchase = purchases[i];
				switch (purchase.ShopItemType)
				{
				case ShopItemType.Premium:
				case ShopItemType.PremiumForLife:
					PremiumStore.OnPremiumPurchased(purchase.premiumPurchaseResponse);
					break;
				case ShopItemType.Crate:
					// Assigned, not added: with several crate items only the last one's
					// totalCrates is kept, and the same holds for cubesAwarded below.
					totalCrates = purchase.totalCrates;
					break;
				case ShopItemType.Cube:
					foreach (System.Collections.Generic.KeyValuePair<uint, uint> cubeTotal in purchase.newCubeTotals)
					{
						CubeCollection.SetCubeCount(new CubeTypeID(cubeTotal.Key), cubeTotal.Value);
					}
					cubesAwarded = purchase.cubesAwarded;
					break;
				}
			}
			if (totalCrates > 0)
			{
				yield return AwardCubes(cubesAwarded);
			}
		}
	}

	System.Collections.IEnumerator AwardCubes (System.Collections.Generic.Dictionary<string, object> awards)
	{
		System.Collections.IEnumerator fetchCrates = CubeStock.FetchCratesCoroutine();
		yield return fetchCrates;
		// Reads the fetch coroutine's final Current as the crate count, so that coroutine must
		// finish on an int.
		CubeStock.ShowCrateScreen((int) fetchCrates.Current);
		// Waits one frame per pass while IsSynced returns true. The reward screen below waits the
		// same way and is shown only when cube awards were present.
		while (CubeStock.IsSynced())
		{
			yield return null;
		}
		if (awards != null)
		{
			SaveStore.ShowWithRewards(awards);
		}
		while (SaveStore.IsSynced())
		{
			yield return null;
		}
	}

	void ShowLoadingScreen ()
	{
		LoadingView.Show(StringLookup.Lookup(1458722474), false);
	}

	void HideLoadingScreen ()
	{
		LoadingView.Hide(StringLookup.Lookup(1458722474));
	}
}
