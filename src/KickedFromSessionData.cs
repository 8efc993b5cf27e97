/// <summary>
/// Immutable pair of a message string and a flag, both set once by the constructor.
/// </summary>
internal sealed class KickedFromSessionData
{
    public KickedFromSessionData(string a, bool b)
    {
        Message = a;
        Flag = b;
    }

    public readonly string Message;

    public readonly bool Flag;
}
