/// <summary>
/// A get and set pair for whether something is blinking.
/// </summary>
interface IBlinkState
{
    bool GetIsBlinking();
    void SetIsBlinking(bool value);
}
