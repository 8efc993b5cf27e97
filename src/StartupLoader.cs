/// <summary>
/// Loads startup data: it resets three request caches, runs four requests in parallel behind the
/// loading screen and yields whether all of them succeeded.
/// </summary>
internal static class StartupLoader
{
	public static global::System.Collections.IEnumerator LoadAll(global::LoadingScreenController loadingScreen)
	{
		// One EntityRelations instance, created on each call, produces all four requests.
		global::EntityRelations cacheCore = new global::EntityRelations();
		global::HealthSettingsRequest healthSettingsCore = cacheCore.Create<global::HealthSettingsRequest>();
		global::LoadLayoutRequest commandCore = cacheCore.Create<global::LoadLayoutRequest>();
		global::CubeTypesRequest storeCore = cacheCore.Create<global::CubeTypesRequest>();
		global::IUpdateRequest pageCore = cacheCore.Create<global::IUpdateRequest>();
		// The three caches are emptied before the tasks wrap the requests; the update request
		// instead has Execute4 called on it directly.
		storeCore.ResetCache();
		healthSettingsCore.ClearCache();
		commandCore.ClearCache();
		pageCore.Execute4();
		global::TaskService<global::SerializedSnapshot> commandTask = new global::TaskService<global::SerializedSnapshot>(commandCore);
		global::TaskService<global::AutoRegenHealthSettingsData> healthSettingsTask = new global::TaskService<global::AutoRegenHealthSettingsData>(healthSettingsCore);
		global::TaskService<global::Svelto.DataStructures.ReadOnlyDictionary<global::CubeTypeID, global::ItemDefinition2>> storeTask = new global::TaskService<global::Svelto.DataStructures.ReadOnlyDictionary<global::CubeTypeID, global::ItemDefinition2>>(storeCore);
		global::TaskService<global::ProfileData2> pageTask = new global::TaskService<global::ProfileData2>(pageCore);
		// Each sequence shows and hides the loading screen under the same key, and the collection
		// finishes only when all four tasks have.
		yield return new global::Svelto.Tasks.ParallelTaskCollection(new global::System.Collections.IEnumerator[]
		{
			new global::TaskWaitSequence(commandTask, () => loadingScreen.Show(global::StringLookup.Lookup(1458803734), false), () => loadingScreen.Hide(global::StringLookup.Lookup(1458803734))).GetEnumerator(),
			new global::TaskWaitSequence(healthSettingsTask, () => loadingScreen.Show(global::StringLookup.Lookup(1458803734), false), () => loadingScreen.Hide(global::StringLookup.Lookup(1458803734))).GetEnumerator(),
			new global::TaskWaitSequence(storeTask, () => loadingScreen.Show(global::StringLookup.Lookup(1458803734), false), () => loadingScreen.Hide(global::StringLookup.Lookup(1458803734))).GetEnumerator(),
			new global::TaskWaitSequence(pageTask, () => loadingScreen.Show(global::StringLookup.Lookup(1458803734), false), () => loadingScreen.Hide(global::StringLookup.Lookup(1458803734))).GetEnumerator()
		});
		// The last value yielded is a bool that is true only when every task succeeded; callers
		// read it from the enumerator's final Current.
		yield return commandTask.succeeded && healthSettingsTask.succeeded && storeTask.succeeded && pageTask.succeeded;
	}
}
