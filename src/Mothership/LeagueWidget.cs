/*
 * A Unity widget showing league, stars and Elo rating, which registers itself with an injected
 * LeagueWidgetPresenter once dependencies arrive. It neither hides itself at start nor keeps an
 * active flag; the presenter drives it only through the setters, which enable or disable child
 * objects by index.
 */
using UnityEngine;
using Svelto.IoC;
namespace Mothership
{
    internal sealed class LeagueWidget : MonoBehaviour, Svelto.IoC.IInitialize
    {
        [Inject] internal LeagueWidgetPresenter leagueWidgetController { private get; set; }

        public GameObject panelStars;
        public GameObject panelLeague;
        public GameObject panelWarningMessage;
        public UILabel eloRatingValue;

        public GameObject[] stars;
        public GameObject[] leagues;

        void Awake()
        {
        }

        void IInitialize.OnDependenciesInjected()
        {
            // The presenter property is used here, after injection has set it.
            leagueWidgetController.SetLeagueWidget(this);

            eloRatingValue.text = string.Empty;
        }

        public void SetLeague(uint league)
        {
            uint i = 0;
            foreach (GameObject go in leagues)
            {
                // Exactly one entry, the one at index league, is enabled; an out-of-range value
                // disables every entry.
                if (i == league)
                {
                    go.SetActive(true);
                }
                else
                {
                    go.SetActive(false);
                }
                i++;
            }
        }

        public void SetELORating(double rating)
        {
            // A negative rating is shown as 0.
            if (rating < 0.0)
            {
                rating = 0.0;
            }
            eloRatingValue.text = TransformUtility.GetELORatingString(rating);
        }

        public void SetHasPlayed(bool hasPlayed)
        {
            // The stars and league panels and the warning message are always in opposite states.
            if (hasPlayed)
            {
                panelStars.SetActive(true);
                panelLeague.SetActive(true);
                panelWarningMessage.SetActive(false);
            }
            else
            {
                panelStars.SetActive(false);
                panelLeague.SetActive(false);
                panelWarningMessage.SetActive(true);
            }
        }

        public void SetStars(uint numStars)
        {
            uint i = 0;
            foreach (GameObject go in stars)
            {
                // Enables entries with an index below numStars, e.g. 2 lights indices 0 and 1; a
                // count above the array length lights them all.
                if (i < numStars)
                {
                    go.SetActive(true);
                }
                else
                {
                    go.SetActive(false);
                }
                i++;
            }
        }
    }
}
