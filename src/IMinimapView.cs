/*
 * Drives a minimap: binding a MinimapView, showing and hiding it, zoom with listeners, bounds,
 * texture, camera, markers, centring, a rotation lock and a reset.
 */
using System;
using UnityEngine;

interface IMinimapView
{
    void SetMinimapView(MinimapView view);
    void Show();
    void Hide();
    void SetZoom(float zoom);
    void AddZoomListener(Action<float> listener);
    void RemoveZoomListener(Action<float> listener);
    void SetBounds(Vector3 min, Vector3 max);
    void SetMapTexture(Texture texture);
    void SetMarkerVisible(bool visible, int markerId);
    bool IsMarkerVisible(int markerId);
    void SetCamera(Simulation.SimulationCamera camera);
    void AddMarker(Vector3 position, int markerId);
    /// <summary>
    /// Unlike AddMarker and the visibility methods, SetMarkerPosition takes no marker id, so the
    /// caller does not choose which marker it moves.
    /// </summary>
    void SetMarkerPosition(Vector3 position, bool visible);
    void CentreOn(Vector3 position);
    void SetRotationLocked(bool locked);
    void ResetView();
}
