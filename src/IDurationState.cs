/// <summary>
/// A get and set pair for a float duration value.
/// </summary>
interface IDurationState
{
    float GetDuration();
    void SetDuration(float value);
}
