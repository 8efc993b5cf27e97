/// <summary>
/// Six modes from Default to Battle, implicitly numbered 0 to 5.
/// </summary>
internal enum GameMode
{
    Default,
    BuildMode,
    BattleQueue,
    CustomGame,
    EndGame,
    Battle
}
