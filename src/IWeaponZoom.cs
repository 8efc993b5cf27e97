/// <summary>
/// Zoom of a weapon: whether it can zoom, the field of view when zoomed, and the zoom state.
/// </summary>
internal interface IWeaponZoom
{
    bool CanZoom();
    float GetZoomFieldOfView();
    void SetZoomed(bool zoomed);
}
