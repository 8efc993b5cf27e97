using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The battle hud's team base stats: the local team's value and the enemy's, each in its label.
/// It hands itself to the presenter when it starts.
/// </summary>
internal sealed class TeamBaseStatsView : MonoBehaviour
{
    public UILabel ownTeamLabel;
    public UILabel enemyTeamLabel;

    [Inject]
    internal TeamStatsPresenter Presenter { private get; set; }

    private void Start()
    {
        Presenter.SetView(this);
    }

    public void UpdateStats(bool isOwnTeam, float value)
    {
        UILabel label = isOwnTeam ? ownTeamLabel : enemyTeamLabel;
        if (label != null)
        {
            label.text = Mathf.RoundToInt(value).ToString();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
