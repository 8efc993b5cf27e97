/// <summary>
/// A get and set pair for an integer level value.
/// </summary>
interface ILevelState
{
    int GetLevel();
    void SetLevel(int value);
}
