/*
 * Three coroutines for a loading screen: one fetches four pieces of game data at once, one pulls
 * language overrides into Localization, and one compares the version numbers returned by two
 * requests. The first two show the screen's message for a lookup key at the start and hide it at
 * the end. They also hand the same show and hide callbacks to every TaskWaitSequence they build.
 * Results reach the caller through yielded values: a bool for the game data and a
 * VersionCheckResult for the version check. The class is static and keeps no state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Services.Web;
using Services.Web.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

internal static class LoadingCoroutines
{
    internal static IEnumerator LoadGameDataCoroutine(
        bool preloadOnly, LoadingScreenController callerContext) {

        callerContext.Show(StringLookup.Lookup(1458803747), false);

        var requestFactory = new RelationsRequestFactory();
        var cubeTypeRequest = requestFactory.Create<CubeTypesRequest>();
        var weaponStatsRequest = requestFactory.Create<IStatsRequest>();
        var brawlDataRequest = requestFactory.Create<IUpdateRequest>();
        var healthSettingsRequest = requestFactory.Create<HealthSettingsRequest>();

        // Only when preloadOnly is true are the four requests executed here; otherwise they are
        // wrapped in TaskService objects without an Execute call.
        if (preloadOnly) {
            cubeTypeRequest.Execute();
            weaponStatsRequest.Execute();
            brawlDataRequest.Execute4();
            healthSettingsRequest.Execute();
        }

        var cubeTypeTask = new TaskService<ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>(cubeTypeRequest);
        var weaponStatsTask = new TaskService<IDictionary<int, WeaponStatsData>>(weaponStatsRequest);
        var brawlDataTask = new TaskService<ProfileData2>(brawlDataRequest);
        var healthSettingsTask = new TaskService<AutoRegenHealthSettingsData>(healthSettingsRequest);

        // The four waits are yielded as one step, so they proceed together rather than one after
        // another.
        yield return new ParallelTaskCollection(new IEnumerator[] {
            new TaskWaitSequence(cubeTypeTask, () => callerContext.Show(StringLookup.Lookup(1458803747), false), () => callerContext.Hide(StringLookup.Lookup(1458803747))).GetEnumerator(),
            new TaskWaitSequence(weaponStatsTask, () => callerContext.Show(StringLookup.Lookup(1458803747), false), () => callerContext.Hide(StringLookup.Lookup(1458803747))).GetEnumerator(),
            new TaskWaitSequence(brawlDataTask, () => callerContext.Show(StringLookup.Lookup(1458803747), false), () => callerContext.Hide(StringLookup.Lookup(1458803747))).GetEnumerator(),
            new TaskWaitSequence(healthSettingsTask, () => callerContext.Show(StringLookup.Lookup(1458803747), false), () => callerContext.Hide(StringLookup.Lookup(1458803747))).GetEnumerator()
        });

        // The caller reads this bool from Current. It is true only if all four tasks succeeded, so
        // three successes and one failure give false. The loaded data stays in the tasks and is
        // not returned here.
        yield return (cubeTypeTask.succeeded && weaponStatsTask.succeeded && brawlDataTask.succeeded && healthSettingsTask.succeeded);

        // This runs only if the caller moves the enumerator on after reading the bool; stopping at
        // the bool leaves the message shown.
        callerContext.Hide(StringLookup.Lookup(1458803747));
    }

    internal static IEnumerator LoadLanguageCoroutine(
        IServiceRequestFactory requestFactory, LoadingScreenController callerContext) {

        callerContext.Show(StringLookup.Lookup(1458803952), false);

        var languageRequest = requestFactory.Create<IBrawlLanguageRequest>();
        languageRequest.Execute6();
        // The request gets the current Localization.language after Execute6 and before it is
        // wrapped in the task.
        languageRequest.Inject(Localization.language);

        var languageTask = new TaskService<Services.Web.BrawlOverrideLanguageStrings>(languageRequest);

        yield return new TaskWaitSequence(languageTask, () => callerContext.Show(StringLookup.Lookup(1458803952), false), () => callerContext.Hide(StringLookup.Lookup(1458803952))).GetEnumerator();

        // On failure Localization is left as it was, and only the hide below runs.
        if (languageTask.succeeded) {
            Services.Web.BrawlOverrideLanguageStrings brawlOverrideLanguageStrings = languageTask.result;
            Utility.Console.Log(StringLookup.Lookup(1458803933) + Localization.language + StringLookup.Lookup(1458754055));

            //抓取后端语系数据
            foreach (KeyValuePair<string, string> keyValue in brawlOverrideLanguageStrings.LanguageStrings)
            {
                Utility.Console.Log(keyValue.Key + StringLookup.Lookup(1458803753) + keyValue.Value);
                // Each server pair is logged and then passed to Localization.Set, in the order the
                // collection enumerates them.
                Localization.Set(keyValue.Key, keyValue.Value);
            }
        }

        callerContext.Hide(StringLookup.Lookup(1458803952));
    }

    /// <summary>
    /// Result yielded by CheckBrawlVersionCoroutine. versionChanged holds whether the two requests'
    /// VersionNumber values differ, and behaviour comes from the second task.
    /// </summary>
    internal sealed class VersionCheckResult
    {
        public bool versionChanged;
        public ServiceBehaviour behaviour;
    }

    internal static IEnumerator CheckBrawlVersionCoroutine(
        IServiceRequestFactory requestFactory) {

        // This first request is wrapped without an Execute call, unlike the second request below.
        var currentVersionTask = new TaskService<GetBrawlRequestResult>(requestFactory.Create<BrawlParametersRequest>());
        yield return currentVersionTask;

        // If the first task fails, the coroutine ends without yielding a VersionCheckResult, so a
        // caller looking for one must handle its absence.
        if (currentVersionTask.succeeded) {

            var serverVersionRequest = requestFactory.Create<BrawlParametersRequest>();
            serverVersionRequest.Execute();

            TaskService<GetBrawlRequestResult> serverVersionTask = new TaskService<GetBrawlRequestResult>(serverVersionRequest);
            yield return serverVersionTask;

            // For example, version numbers 12 and 13 give versionChanged true, and equal numbers
            // give false.
            yield return new VersionCheckResult {
                behaviour = serverVersionTask.behaviour,
                versionChanged = currentVersionTask.result.BrawlParameters.VersionNumber
                            !=
                            serverVersionTask.result.BrawlParameters.VersionNumber
            };
        }
    }
}
