/*
 * A Unity view that shows a player's league, star count and Elo rating, driven by an injected
 * LeagueScreenComponent. Once dependencies are injected it registers itself with that component,
 * clears the rating label and hides itself, so it stays invisible until Show is called. The
 * component then fills it in through the setters, each of which toggles child objects.
 */
using UnityEngine;
using Svelto.IoC;
namespace Mothership
{
    internal sealed class LeagueScreen : MonoBehaviour, Svelto.IoC.IInitialize
    {
        /// <summary>
        /// Set only by Show and Hide, so IsActive reports the last of those calls rather than
        /// reading the GameObject's own active state.
        /// </summary>
        private bool _isActive = false;

        [Inject] internal LeagueScreenComponent leagueScreenController { private get; set; }

        public GameObject   panelStars;
        public GameObject   panelLeague;
        public GameObject   panelWarningMessage;
        public UILabel      eloRatingValue;

        public GameObject[] stars;
        public GameObject[] leagues;
        /// <summary>
        /// Runs after injection, so leagueScreenController is already set when SetScreen is called
        /// on it.
        /// </summary>
        void IInitialize.OnDependenciesInjected()
        {
            leagueScreenController.SetScreen(this);

            eloRatingValue.text = string.Empty;

            Hide();
        }

        public void SetLeague(uint league)
        {
            uint i = 0;
            foreach (GameObject go in leagues)
            {
                // Exactly one league object is shown, the one whose index equals league; a value
                // at or past the array length turns every one off.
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
            // Negative ratings are clamped to 0 before formatting.
            if (rating < 0.0)
            {
                rating = 0.0;
            }

            eloRatingValue.text = TransformUtility.GetELORatingString(rating);
        }

        /// <summary>
        /// The stars and league panels are always in the opposite state to the warning message.
        /// </summary>
        public void SetHasPlayed(bool hasPlayed)
        {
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
                // Shows the first numStars entries, e.g. numStars 3 with five stars enables
                // indices 0 to 2 and disables 3 and 4; 0 hides them all.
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

        public void Show()
        {
            _isActive = true;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            _isActive = false;
            gameObject.SetActive(false);
        }

        public bool IsActive()
        {
            return _isActive;
        }
    }
}
