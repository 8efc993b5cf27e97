/*
 * Fetches a league score and player Elo ratings in parallel and pushes them into a stored widget.
 * SetLeagueWidget must be called before the enumerator finishes with both requests succeeding,
 * because ApplyLeagueData writes to that widget. The loading indicator is shown once before the
 * requests start, again by each wait sequence, and hidden once both finish.
 */
using System.Collections;
using System.Collections.Generic;
using Mothership;
using Services.Web.Photon;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class LeagueWidgetPresenter
{
    private LeagueWidget _leagueWidget;

    [Inject] public IServiceRequestFactory RequestFactory { private get; set; }
    [Inject] internal LoadingScreenController LoadingIndicator { private get; set; }

    public IEnumerator CreateLeagueEnumerator()
    {
        ParallelTaskCollection parallelTasks = new ParallelTaskCollection();
        LeagueRequest leagueRequest = RequestFactory.Create<LeagueRequest>();
        TaskService<ScoreEntry> leagueTask = new TaskService<ScoreEntry>(leagueRequest);
        EloRequest playersEloRequest = RequestFactory.Create<EloRequest>();
        playersEloRequest.Inject(new string[0]);
        TaskService<PlayersElo> playersEloTask = new TaskService<PlayersElo>(playersEloRequest);
        LoadingIndicator.Show(StringLookup.Lookup(1458718314), false);

        parallelTasks.Add(new TaskWaitSequence(leagueTask,
            () => LoadingIndicator.Show(StringLookup.Lookup(1458718314), false),
            () => LoadingIndicator.Hide(StringLookup.Lookup(1458718314))).GetEnumerator());
        parallelTasks.Add(new TaskWaitSequence(playersEloTask,
            () => LoadingIndicator.Show(StringLookup.Lookup(1458718314), false),
            () => LoadingIndicator.Hide(StringLookup.Lookup(1458718314))).GetEnumerator());

        yield return parallelTasks;

        LoadingIndicator.Hide(StringLookup.Lookup(1458718314));
        // Data is applied only when both tasks succeed. If either fails, the widget is left
        // unchanged and no error is reported here.
        if (leagueTask.succeeded && playersEloTask.succeeded)
        {
            ApplyLeagueData(leagueTask.result, playersEloTask.result.Ranked);
        }
    }

    public void SetLeagueWidget(LeagueWidget leagueWidget)
    {
        _leagueWidget = leagueWidget;
    }

    private void ApplyLeagueData(ScoreEntry score, Dictionary<string, double> ratings)
    {
        // Score getters map onto widget fields in order: kills to league, deaths to stars, and the
        // alive flag to the played state.
        _leagueWidget.SetLeague(score.GetKills());
        _leagueWidget.SetStars(score.GetDeaths());
        _leagueWidget.SetHasPlayed(score.GetIsAlive());

        // Only the first key's rating is used. With several entries, the choice follows dictionary
        // enumeration order, and an empty dictionary sets no rating at all.
        IEnumerator keys = ratings.Keys.GetEnumerator();
        if (keys.MoveNext())
        {
            string key = (string)keys.Current;
            _leagueWidget.SetELORating(ratings[key]);
        }
    }
}
