/// <summary>
/// Reads and writes active and locked flags.
/// </summary>
interface IInputSource
{
    bool GetActive();
    void SetActive( bool active );
    bool GetLocked();
    void SetLocked( bool locked );
}
