/// <summary>
/// Visible and locked flags and a float opacity, each settable.
/// </summary>
internal interface ToggleStateBase
{
    bool GetIsVisible();
    void SetIsVisible(bool visible);
    bool GetIsLocked();
    void SetIsLocked(bool locked);
    float GetOpacity();
    void SetOpacity(float opacity);

}
