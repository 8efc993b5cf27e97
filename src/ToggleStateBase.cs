internal interface ToggleStateBase
{
    bool GetIsVisible();
    void SetIsVisible(bool visible);
    bool GetIsLocked();
    void SetIsLocked(bool locked);
    /// <summary>
    /// Opacity is a plain float; this interface sets no range on it.
    /// </summary>
    float GetOpacity();
    void SetOpacity(float opacity);

    bool __nee56983b406b17d55ce688b5() { return GetIsLocked(); }
    void __naacf73a927c978ebea5bac47(bool locked) { SetIsLocked(locked); }
    float __n58e574fe27ea54e0af292148() { return GetOpacity(); }
    void __n1b69fecc73d02c35fbfe5ca9(float opacity) { SetOpacity(opacity); }
}
