/// <summary>
/// Two read-only integer counts, with no setters here.
/// </summary>
interface IIntCounters
{
    int GetFirstCount();
    int GetSecondCount();
}
