/// <summary>
/// A time in seconds that can be read and moved on, such as the server's clock.
/// </summary>
internal interface InputFeed
{
    float GetTime();
    void SetTime(float time);
}
