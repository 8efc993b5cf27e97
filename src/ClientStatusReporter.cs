/*
 * Keeps a JSON status file on disk with the current user, game state, roster chains and, when
 * known, a session block. Only the Windows player writes it; on other platforms every entry point
 * returns at once. A subclass calls Initialize once the injected services are set. Initialize
 * writes a first report, queues a coroutine that writes a Loading-state report, and subscribes to
 * quit notifications so a final report is written. A report without a given roster first asks the
 * service layer for one and writes the file in the answer callback.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Svelto.Context;
using Svelto.ServiceLayer;
using Svelto.IoC;
using RoboCraft.MiniJSON;

internal abstract class ClientStatusReporter : IWaitForFrameworkDestruction
{
    /// <summary>
    /// Names written as chains when the roster is not new; when null, the user name alone is
    /// written.
    /// </summary>
    protected List<string> actsUponCrashReportChains;
    /// <summary>
    /// Session type used when the roster is not new; null leaves out the session block.
    /// </summary>
    protected string SessionTypeName;
    /// <summary>
    /// Once set, every later report carries the final flag; nothing in this class clears it.
    /// </summary>
    protected bool finalReport;
    /// <summary>
    /// Set by the lobby reporter: false while a new roster is being reported.
    /// </summary>
    protected bool isActive;
    /// <summary>
    /// True only around the Report call in ReportLoading, where it makes the state read Loading
    /// instead of GetStateName.
    /// </summary>
    bool crashing;
    string crashReport = string.Empty;
    /// <summary>
    /// Cleared on non-Windows platforms, which turns Initialize, OnFrameworkDestroyed and Report
    /// into no-ops.
    /// </summary>
    bool writeReport = true;

    protected abstract string GetStateName();

    public ClientStatusReporter()
    {
        crashReport = Application.dataPath;

        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            crashReport += "_Data/Managed/Assembly-CSharp.dll";
        }
        else
        {
            writeReport = false;
        }

        crashReport += ".cr";
    }

    [Inject]
    internal WorldSwitchNotifier TaskRunner
    {
        private get;
        set;
    }

    [Inject]
    internal ServiceContext ServiceRequestFactory
    {
        private get;
        set;
    }

    [Inject]
    internal QuitNotifier LifecycleEvents
    {
        private get;
        set;
    }

    /// <summary>
    /// TaskRunner, LifecycleEvents and ServiceRequestFactory are used directly, so they must be
    /// injected before this runs.
    /// </summary>
    protected void Initialize()
    {
        if (writeReport)
        {
            //Write crash report here first incase something is stuck.
            Report(null);
            // The coroutine writes a second report, with the Loading state, on its first step.
            TaskRunner.GetTasks().Add(WaitForReportSend());

            OnInitialized();

            // Quitting triggers a final report through SecondChanceCrashReport;
            // OnFrameworkDestroyed removes the subscription.
            LifecycleEvents.Subscribe(SecondChanceCrashReport);
        }
    }

    public virtual void OnFrameworkDestroyed()
    {
        if (writeReport)
        {
            Shutdown();

            LifecycleEvents.Unsubscribe(SecondChanceCrashReport);
        }
    }

    protected virtual void ReportLoading()
    {
        crashing = true;
        
        Report(null);

        crashing = false;
    }

    protected virtual void OnInitialized()
    {
    }
    
    protected virtual void Shutdown()
    {
    }
    
    /// <summary>
    /// A supplied roster is written at once; null means the roster is fetched first and written in
    /// the service answer.
    /// </summary>
    protected void Report(RosterList report)
    {
        if (!writeReport)
            return;

        if (report != null)
        {
            WriteSceneCrashReport(report);
        }
        else
        {
            SendRequest(WriteSceneCrashReport);
        }
    }
    
    protected void ReportFinal()
    {
        finalReport = true;
        Report(null);
    }

    protected void SendRequest(Action<RosterList> answerAction)
    {
        // The answer callback writes the file; the error callback hands the failure to
        // ErrorReporter.pdf.
        ServiceRequestFactory.Create<ClanDataRequest2>().SetAnswer(new ServiceAnswer<RosterList>(answerAction, (b) => ErrorReporter.pdf(b))).Execute();
    }

    void SecondChanceCrashReport()
    {
        finalReport = true;
        Report(null);
    }

    /// <summary>
    /// Builds nested dictionaries, serializes them with MiniJSON and writes them to the report
    /// path.
    /// </summary>
    void WriteSceneCrashReport(RosterList currentScene)
    {
        string userName = GetUserName();
        string[] chains = GetCurrentChains(currentScene);
        int chainCount = chains.Length;
        string sessionTypeName = GetSessionTypeName(currentScene);

        Dictionary<string, object> user = new Dictionary<string, object>();
        user[StringLookup.Lookup(1458752411)] = userName;

        Dictionary<string, object> report = new Dictionary<string, object>();
        report[StringLookup.Lookup(1458752397)] = user;
        // crashing takes precedence, so the loading report says Loading whatever state the
        // subclass reports.
        report[StringLookup.Lookup(1458752504)] = crashing ? GameState.Loading.ToString() : GetStateName();
        report[StringLookup.Lookup(1458752488)] = chains;

        if (finalReport)
        {
            report[StringLookup.Lookup(1458752477)] = true;
        }

        if (sessionTypeName != null)
        {
            Dictionary<string, object> session = new Dictionary<string, object>();
            session[StringLookup.Lookup(1458752450)] = sessionTypeName;
            session[StringLookup.Lookup(1458752306)] = chainCount;
            report[StringLookup.Lookup(1458752292)] = session;
        }

        string json = Json.Serialize(report);

        // FileMode.Create truncates, so the file holds only the latest report.
        using (FileStream stream = new FileStream(crashReport, FileMode.Create))
        {
            using (StreamWriter writer = new StreamWriter(stream))
            {
                writer.Write(json);
            }
        }
    }

    IEnumerator WaitForReportSend()
    {
        ReportLoading();
        yield break;
    }

    /// <summary>
    /// A new roster supplies its entry names; otherwise the stored chain list is used, or else a
    /// one-item array with the user name.
    /// </summary>
    string[] GetCurrentChains(RosterList currentScene)
    {
        if (currentScene.IsNew())
        {
            PlayerQueueEntry[] chains = currentScene.Entries();
            return chains.Select((cc) => cc.Name).ToArray();
        }

        if (actsUponCrashReportChains != null)
            return actsUponCrashReportChains.ToArray();

        return new[] { GetUserName() };
    }

    string GetSessionTypeName(RosterList currentScene)
    {
        if (currentScene.IsNew())
            return currentScene.OwnerName();

        return SessionTypeName;
    }

    string GetUserName()
    {
        return Authentication.User.Instance().Username;
    }

    protected enum GameState
    {
        InGame,
        Loading,
        Lobby
    }
}
