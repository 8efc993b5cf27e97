/// <summary>
/// Reads and writes one on flag.
/// </summary>
interface IToggleState
{
    bool GetIsOn();
    void SetIsOn( bool isOn );
}
