/*
 * Gathers account and client data after login and reports it as two analytics events.
 * SendLoggedInEvents hands SendAfterInitialLoginScreen to the TaskRunner, which runs
 * SendPlayerSettings to completion before SendSystemInfo starts, so the player-data event always
 * goes out before the settings event. SendPlayerSettings awaits its service requests one after
 * another, and most results land in locals that keep a default (-1, 0, false or empty) unless
 * their task succeeds, so a failed request still lets the event be sent. SendSystemInfo reads
 * Unity screen and hardware values plus the injected settings objects, pausing until the loader
 * calls back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Authentication;
using ServiceLayer.Requests;
using Services;
using Services.Web.Analytics;
using Services.Web.Photon;
using Svelto.ServiceLayer;
using UnityEngine;
using Svelto.IoC;
using Utility;

namespace Mothership
{
    public class InitialLoginAnalytics
    {
        /// <summary>
        /// Every dependency arrives by property injection; the private getters mean only this class
        /// reads them.
        /// </summary>
        [Inject]
        internal IServiceRequestFactory RequestFactory { private get; set; }

        [Inject]
        internal ServiceContext PlayerRequestFactory { private get; set; }

        [Inject]
        internal ITimestampListener ServerTimeService { private get; set; }

        [Inject]
        internal GameDataLoader PlatformService { private get; set; }

        [Inject]
        internal FrameRateSettings GameStatsService { private get; set; }

        [Inject]
        internal AudioSettings ProfileService { private get; set; }

        [Inject]
        internal CenterOfMassToggle FeatureFlags { private get; set; }

        [Inject]
        internal PrivacySettings RegionService { private get; set; }

        [Inject]
        internal PremiumTimer SubscriptionService { private get; set; }

        public void SendLoggedInEvents()
        {
            // Nothing comes back to the caller; results leave only through the two analytics
            // events sent by the coroutine.
            TaskRunner.Instance.Run(new Func<IEnumerator>(SendAfterInitialLoginScreen));
        }

        IEnumerator SendAfterInitialLoginScreen()
        {
            // Yielding each nested enumerator keeps the two sends in order, so system info is
            // gathered only after the player event has been sent.
            yield return SendPlayerSettings();
            yield return SendSystemInfo();
        }

        IEnumerator SendPlayerSettings() {
            var ErrorCode = -1;
            var userId = 0U;
            long Timestamp = -1L;

            // The first callback copies the loaded value's id into ErrorCode; the second only logs
            // a looked-up string.
            yield return CurveSampler.LoadCurveRoutine(RequestFactory, id => ErrorCode = (int)id.Id,
                () => Utility.Console.Log(StringLookup.Lookup(1458717235)));

            if (ErrorCode == -1)
                yield return null;

            var userIdRequest = RequestFactory.Create<BattleIdsServiceRequest>();
            var LeagueRankTask = new TaskService<uint[]>(userIdRequest);
            yield return LeagueRankTask;

            // Only the first id of the result is used; a failed request leaves userId at 0.
            if (LeagueRankTask.succeeded) {
                userId = LeagueRankTask.result[0];
            }

            // Timestamp keeps -1 until this callback runs.
            ServerTimeService.RequestTimestamp(time => Timestamp = time);
            if (Timestamp == -1L)
                yield return null;

            var ranked = -1;
            var casual = -1;

            var eloRequest = RequestFactory.Create<EloRequest>();
            eloRequest.Inject(new string[0]);
            var EloTask = new TaskService<PlayersElo>(eloRequest);
            yield return EloTask;

            if (EloTask.succeeded) {
                // Both ratings are looked up by the current user's name and rounded to the nearest
                // int, e.g. 1523.6 becomes 1524; if the task fails both stay -1.
                ranked = (int)Math.Round(EloTask.result.Ranked[User.Instance().Username]);
                casual = (int)Math.Round(EloTask.result.Casual[User.Instance().Username]);
            }

            var flagsRequest = RequestFactory.Create<ServiceRequest>();
            var flagsService = new TaskService<ClanFlags>(flagsRequest);
            yield return flagsService;

            var isVisible = false;
            if (flagsService.succeeded) {
                isVisible = flagsService.result.IsVisible;
            }

            // Friend and clan requests come from the ServiceContext cast to
            // IServiceRequestFactory, not from RequestFactory.
            var friendService = ((IServiceRequestFactory)PlayerRequestFactory).Create<FriendListRequest2>();
            var friendsResult = new TaskService<FriendListHolder>(friendService);
            yield return friendsResult;

            var FriendCount = 0;
            if (friendsResult.succeeded) {
                FriendCount = ((ICollection<Friend>)friendsResult.result.Friends).Count;
            }

            string ClanName = string.Empty;

            var clanRequest = ((IServiceRequestFactory)PlayerRequestFactory).Create<ClanInfoRequest>();
            var clanInfoService = new TaskService<SocialServiceLayer.ClanInfo>(clanRequest);
            yield return clanInfoService;
            // A succeeded task may still carry a null result, so ClanName stays empty in that case
            // as well as on failure.
            if (clanInfoService.succeeded && clanInfoService.result != null)
                ClanName = clanInfoService.result.ClanName;

            // Stays None unless premium. Lifetime premium maps to Life, any other premium to
            // Days.
            var SubscriptionType = AnalyticsPremiumSubscriptionType.None;

            if (!SubscriptionService.IsReady())
                yield return null;

            if (SubscriptionService.IsPremium())
                SubscriptionType = SubscriptionService.HasLifetime()
                    ? AnalyticsPremiumSubscriptionType.Life
                    : AnalyticsPremiumSubscriptionType.Days;

            // Sent once, with whatever each step above managed to fill in.
            AnalyticsEvents.SendOnLoginPlayerData(ErrorCode, userId, Timestamp,
                    ranked, casual, isVisible, FriendCount, ClanName, SubscriptionType);
        }

        IEnumerator SendSystemInfo()
        {
            var displayResolution = Screen.currentResolution.ToString();

            var GraphicsDevice = SystemInfo.graphicsDeviceName;

            var cpuName = SystemInfo.processorType;

            var SystemMemory = SystemInfo.systemMemorySize;

            var ShaderLevel = SystemInfo.graphicsShaderLevel;

            var fullScreenMode = Screen.fullScreen;

            var dataLoaded = false;

            // The flag flips inside the WhenLoaded callback, and the loop polls it once per frame,
            // so the coroutine stalls here until the loader calls back.
            PlatformService.WhenLoaded(() => { dataLoaded = true; });
            while (dataLoaded == false)
                yield return null;

            var firstFlag = PlatformService.GetFirstFlag();

            // Load is called on the settings object before its frame-rate values are read.
            GameStatsService.Load();

            var IsConnected = GameStatsService.IsFrameRateLimited();

            var frameRate = GameStatsService.GetFrameRate();

            var HasRewardsPending = ProfileService.IsDisplayEnabled();

            var soundEnabled = ProfileService.IsSoundEnabled();

            var HasSavedGame = FeatureFlags.GetEnabled();

            var IsSoundEnabled = RegionService.IsMuted();

            var isHidden = RegionService.IsHidden();

            var LanguageCode = StringTableBase<StringTable>.Instance.language;

            // The argument order differs from the order the locals were read in; it follows the
            // parameter list of SendOnLoggedInSettings.
            AnalyticsEvents.SendOnLoggedInSettings(displayResolution, GraphicsDevice, fullScreenMode, firstFlag,
                IsConnected, frameRate, HasRewardsPending, soundEnabled, HasSavedGame, IsSoundEnabled, isHidden,
                LanguageCode, cpuName, SystemMemory, ShaderLevel);
        }
    }
}
