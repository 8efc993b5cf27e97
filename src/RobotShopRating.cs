/*
 * Displays a star rating by rounding the value to a whole score, then marking that many leading
 * stars as rated and the rest as unrated, either by colour or by showing and hiding them.
 */
using System.Collections.Generic;

using UnityEngine;

internal class RobotShopRating : MonoBehaviour
{
    public Color ratedColor		= new Color(252f / 255f, 131f / 255f, 20f / 255f);
    public Color unRatedColor	= Color.black;
    public List<UISprite> Stars;

    public void Set(double rating, bool useColoursForRating = true)
    {
        // Mathf.RoundToInt rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
        int score = Mathf.RoundToInt((float)rating);
        SetScore(Stars, score, useColoursForRating);
    }

    private void SetScore(List<UISprite> items, int score, bool useColoursForRating)
    {
        int currentScore = 0;
        for (; currentScore < score; currentScore++)
        {
            if (useColoursForRating)
            {
                items[currentScore].color = ratedColor;
            }
            else
            {
                items[currentScore].gameObject.SetActive(true);
            }
        }

        // Continues from the index where the first loop stopped, so each star is set once.
        for (; currentScore < items.Count; currentScore++)
        {
            if (useColoursForRating)
            {
                items[currentScore].color = unRatedColor;
            }
            else
            {
                items[currentScore].gameObject.SetActive(false);
            }
        }
    }
}
