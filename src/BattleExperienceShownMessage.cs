/// <summary>
/// Message that the battle experience screen sends down its view when it shows; the level
/// progress animators below start on it.
/// </summary>
internal struct BattleExperienceShownMessage
{
}
