/// <summary>
/// Immutable pairing of a GameModeSnapshot with an integer offset; the one-argument constructor
/// sets the offset to zero.
/// </summary>
internal sealed class ServiceRelation
{
    public readonly GameModeSnapshot    Relation;
    public readonly int                 Offset;

    public ServiceRelation(GameModeSnapshot pRelation)
    {
        Relation    = pRelation;
        Offset      = 0;
    }

    public ServiceRelation(GameModeSnapshot pRelation, int pOffset)
    {
        Relation    = pRelation;
        Offset      = pOffset;
    }
}
