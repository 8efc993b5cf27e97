/// <summary>
/// One boolean state, read through GetToggle and written through SetToggle.
/// </summary>
interface IBoolToggle
{
    bool GetToggle();
    void SetToggle(bool value);
}
