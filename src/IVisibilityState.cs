/// <summary>
/// Two write-only booleans, isOffScreen and isInRange, with no getters to read them back.
/// </summary>
interface IVisibilityState
{
    bool isOffScreen { set; }
    bool isInRange { set; }
}
