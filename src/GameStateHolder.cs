/*
 * Records a game state result, an optional error reason, and whether a result has been set.
 * Setting a result marks the holder as set, while Set(bool) changes only the flag.
 */
using Simulation;

sealed class GameStateHolder
{
    bool _isSet;
    GameStateResult _gameStateResult;
    ErrorCode _reason;

    public bool IsSet()
    {
        return _isSet;
    }

    public GameStateResult GetGameStateResult()
    {
        return _gameStateResult;
    }

    public ErrorCode GetReason()
    {
        return _reason;
    }

    public void Set(bool isSet)
    {
        _isSet = isSet;
    }

    /// <summary>
    /// Any earlier reason is left in place.
    /// </summary>
    public void Set(GameStateResult gameStateResult)
    {
        _isSet = true;
        _gameStateResult = gameStateResult;
    }

    public void Set(GameStateResult gameStateResult, ErrorCode reason)
    {
        _reason = reason;
        Set(gameStateResult);
    }
}
