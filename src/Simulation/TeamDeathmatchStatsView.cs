using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// The battle hud's team deathmatch score: each team's kills against the kill limit, and the
    /// sign that the next kill wins. It hands itself to the presenter when it starts.
    /// </summary>
    internal sealed class TeamDeathmatchStatsView : MonoBehaviour
    {
        public UILabel ownTeamKillsLabel;
        public UILabel enemyTeamKillsLabel;
        public UILabel killLimitLabel;
        public GameObject nextTeamWinsSign;

        [Inject]
        internal TeamDeathmatchStatsPresenter Presenter { private get; set; }

        private void Start()
        {
            if (nextTeamWinsSign != null)
            {
                nextTeamWinsSign.SetActive(false);
            }
            Presenter.BindStatsView(this);
        }

        public void SetKillLimit(int killLimit)
        {
            if (killLimitLabel != null)
            {
                killLimitLabel.text = killLimit.ToString();
            }
        }

        public void UpdateStats(bool isOwnTeam, int kills)
        {
            UILabel label = isOwnTeam ? ownTeamKillsLabel : enemyTeamKillsLabel;
            if (label != null)
            {
                label.text = kills.ToString();
            }
        }

        public void SetNextTeamWins()
        {
            if (nextTeamWinsSign != null)
            {
                nextTeamWinsSign.SetActive(true);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
