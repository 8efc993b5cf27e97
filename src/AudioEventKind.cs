/// <summary>
/// What happened in a match, as sent to the clients that play its audio: the match's phases, the
/// flags' holders, and the captures, attacks and bombs of its objectives. It travels as one byte.
/// </summary>
public enum AudioEventKind : byte
{
    None,
    PREGAME,
    GameReady,
    GameStart,
    Start,
    GameReStart,
    TEAM_LEADING,
    OVERTIME,
    ENDGAME,
    ENDGAME_TIE,
    POSTGAME,
    GameEnd,
    GameEndBackHome,
    FlagNeutral,
    FlagHeld0,
    FlagHeld1,
    FlagHeld2,
    Approaching,
    Captured,
    Defended,
    Destroyed,
    Failed,
    Cancelled,
    BombPlanted,
    BombDisarmed,
    BombDetonated,
    BombCancelled,
}
