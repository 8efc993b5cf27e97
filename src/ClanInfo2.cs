/*
 * Plain data for one clan: name, type, score and icon texture.
 */
using UnityEngine;

sealed class ClanInfo2
{
    public string Name;
    public SocialServiceLayer.ClanType Type;
    public int Score;
    public Texture2D Icon;
}
