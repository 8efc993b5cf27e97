/// <summary>
/// Reads damping and a frozen flag, and reads and writes a loaded flag.
/// </summary>
interface IDampingState
{
    float GetDamping();
    bool GetIsFrozen();
    bool GetIsLoaded();
    void SetIsLoaded( bool isLoaded );
}
