/// <summary>
/// Holds an integer sequence value together with a boolean acknowledgement flag.
/// </summary>
internal struct AckState
{
    public int Sequence;
    public bool Acknowledged;
}
