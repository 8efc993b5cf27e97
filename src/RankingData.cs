/// <summary>
/// Single settable float track turn speed.
/// </summary>
internal interface RankingData
{
    float trackTurnSpeed { get; set; }
}
