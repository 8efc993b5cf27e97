/*
 * Loads level batches and hands out random ones. LoadBatches is a coroutine that must finish
 * first: it fetches a key-to-ColorSchemeData table and a list of key arrays, and resolves each
 * array into one batch. PickShuffledBatch then filters the batches by the premium check in
 * IsValidEnvironment and by the last batch picked, which is kept in _previousEnvironments between
 * calls.
 */
using System.Collections;
using UnityEngine;

using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal sealed class BatchPicker
{
    readonly Svelto.ServiceLayer.IServiceRequestFactory _factory;
    readonly PremiumTimer _levelFlags;

    private FasterList<ColorSchemeData[]> _allLevelsEnvironments = new FasterList<ColorSchemeData[]>();
    
    /// <summary>
    /// Last batch returned; it is compared by reference, so only that exact array is skipped.
    /// </summary>
    ColorSchemeData[] _previousEnvironments;

    public BatchPicker(Svelto.ServiceLayer.IServiceRequestFactory factory,
                       PremiumTimer levelFlags)
    {
        this._factory = factory;
        this._levelFlags = levelFlags;
    }

    public IEnumerator LoadBatches()
    {
        ColorTable environmentDictionary = null;
        var loadEnvironmentTask = new TaskService<ColorTable>(this._factory.Create<ConfigService>());
        yield return loadEnvironmentTask;

        if (loadEnvironmentTask.succeeded)
            environmentDictionary = loadEnvironmentTask.result;
        else
            ErrorReporter.pdf(loadEnvironmentTask.behaviour);

        var loadAllEnvironmentsTask = new TaskService<JsonByteArrayList>(this._factory.Create<ManifestService>());
        yield return loadAllEnvironmentsTask;

        if (loadAllEnvironmentsTask.succeeded)
        {
            // Each chunk is one batch given as keys, resolved in order through the table loaded
            // above. Each call appends, so calling LoadBatches twice duplicates every batch.
            var allLevelsEnvironments = loadAllEnvironmentsTask.result.GetChunks();
            for (int i = 0; i < allLevelsEnvironments.Count; i++)
            {
                var envKeys = allLevelsEnvironments[i];
                ColorSchemeData[] difficulties = new ColorSchemeData[envKeys.Length];
                for (int j = 0; j < envKeys.Length; ++j)
                {
                    difficulties[j] = environmentDictionary[envKeys[j]];
                }
                this._allLevelsEnvironments.Add(difficulties);
            }
        }
        else
            ErrorReporter.pdf(loadAllEnvironmentsTask.behaviour);
    }

    /// <summary>
    /// Picks a random allowed batch, other than the last one picked when another is allowed, and
    /// returns it shuffled, or an empty array when none is allowed. The
    /// chosen batch is remembered so it is excluded next time.
    /// </summary>
    public ColorSchemeData[] PickShuffledBatch()
    {
        var availableLevelEnvironments = this.getGetValidLevelEnvironments();
        // An empty result can mean the previous batch was the only allowed one. Clearing it makes
        // that batch pickable again; e.g. a player without premium who has one allowed batch gets
        // it on every call.
        if (availableLevelEnvironments.Count == 0)
        {
            this._previousEnvironments = null;
            availableLevelEnvironments = this.getGetValidLevelEnvironments();
            if (availableLevelEnvironments.Count == 0)
                return new ColorSchemeData[0];
        }
        // The int overload excludes the upper bound, so the index always falls inside the list.
        int randomEnvironment = UnityEngine.Random.Range(0, availableLevelEnvironments.Count);
        this._previousEnvironments = availableLevelEnvironments[randomEnvironment];

        return ArrayUtils.Shuffle<ColorSchemeData>(this._previousEnvironments);
    }

    FasterList<ColorSchemeData[]> getGetValidLevelEnvironments()
    {
        FasterList<ColorSchemeData[]> availableLevelEnvironments = new FasterList<ColorSchemeData[]>();

        for (int e = 0; e < this._allLevelsEnvironments.Count; e++)
        {
            ColorSchemeData[] levelEntry = this._allLevelsEnvironments[e];
            if (IsValidEnvironment(levelEntry) == true)
                availableLevelEnvironments.Add(levelEntry);
        }
        return availableLevelEnvironments;
    }

    bool IsValidEnvironment(ColorSchemeData[] levelEntry)
    {
        if (this._previousEnvironments != null && levelEntry == this._previousEnvironments)
            return false;

        for (int i = 0; i < levelEntry.Length; i++)
        {
            // Any entry whose GetEnabled is true blocks the whole batch unless IsPremium returns
            // true.
            if (levelEntry[i].GetEnabled() && !this._levelFlags.IsPremium())
                return false;
        }
        return true;
    }
}
