/*
 * Keeps the main Unity camera orbiting a look target. It combines yaw and tilt from RotateCamera,
 * a zoom fraction from ZoomCamera, and distance limits found by physics raycasts. Injected sources
 * report selection center and size, and public setters supply the target point, settings and
 * preview view. Each change calls TryLookAtSelectionAtDistance, which does nothing until all five
 * of these are set. Listeners are added after injection and removed on framework destruction.
 * After each new selection, the first placement also fits the selection box's corners to the view
 * by changing the zoom fraction.
 */
using System;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

internal sealed class CameraOrbitController : IInitialize, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Nullable so the placement guard can tell whether a selection has been reported yet.
    /// </summary>
    private Vector3? _selectionCenter;
    private Vector3? _selectionSize;
    private Vector3? _lookTarget;
    private CameraPreviewView _cameraPreviewView;
    /// <summary>
    /// ZoomCamera, UpdateZoom and both OptimalFOV overloads read .Value without a check, so they
    /// throw InvalidOperationException until SetCameraSettings has run.
    /// </summary>
    private CameraPreviewView.CameraSettings? _currentFOV;
    /// <summary>
    /// Vertical offset added to the look target by GetLookPoint.
    /// </summary>
    private float _currentFocalPointY;
    /// <summary>
    /// Set by every selection event and cleared by the next full placement, so border fitting runs
    /// once per selection.
    /// </summary>
    private bool _isFirstSelectionChange;
    /// <summary>
    /// Zoom fraction. At 0 the distance is cameraOptimalMinFOV and the field of view is
    /// cameraFOVWhenZoomedOut; at 1 they are the far distance and cameraFOVWhenZoomedIn.
    /// </summary>
    private float _dstRange = 0.5f;
    /// <summary>
    /// Yaw in degrees around world up, kept within 0..360 by RotateCamera.
    /// </summary>
    private float _currentCameraAngle = 45f;
    /// <summary>
    /// Pitch in degrees about the x axis, moved toward minTilt or maxTilt by RotateCamera.
    /// </summary>
    private float _currentFocalPointZ = 30f;

    public CameraOrbitController()
    {
    }

    [Inject]
    internal ScreenNavigator ScreenService { private get; set; }
    [Inject]
    internal CubeTypeEvents PivotSource { private get; set; }
    [Inject]
    internal IMachineSync PositionSource { private get; set; }
    [Inject]
    internal GarageMediator ScreenEventSource { private get; set; }

    /// <summary>
    /// OnSelectionUpdated is registered with both the pivot and the position source, so either one
    /// can report a new selection.
    /// </summary>
    void IInitialize.OnDependenciesInjected()
    {
        _isFirstSelectionChange = false;
        ScreenService.AddScreenChanged(OnCameraScreenUpdated);
        PivotSource.Subscribe(OnSelectionUpdated);
        PositionSource.AddPositionListener(OnSelectionUpdated);
        ScreenEventSource.AddSlotListener(OnSlotUpdated);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        ScreenService.RemoveScreenChanged(OnCameraScreenUpdated);
        PivotSource.UnSubscribe(OnSelectionUpdated);
        PositionSource.RemovePositionListener(OnSelectionUpdated);
        ScreenEventSource.RemoveSlotListener(OnSlotUpdated);
    }

    void OnSlotUpdated(ItemData2 item)
    {
        // Slot changes never move the camera in build mode.
        if (ScreenService.GetCurrentScreen() == GuiScreens.BuildMode)
        {
            return;
        }
        TryLookAtSelectionAtDistance();
    }

    private void OnCameraScreenUpdated()
    {
        CameraPreviewView.CameraSettings? currentFOV = _currentFOV;
        if (!currentFOV.HasValue || Camera.main == null)
        {
            return;
        }
        // On Garage or RobotShop the field of view is reset to the zoomed-out value; on other
        // screens it follows the zoom fraction.
        UpdateZoom(isInCameraScreen());
    }

    private bool isInCameraScreen()
    {
        return ScreenService.GetCurrentScreen() == GuiScreens.Garage || ScreenService.GetCurrentScreen() == GuiScreens.RobotShop;
    }

    void OnSelectionUpdated(Vector3 center, Vector3 size, Vector3 up)
    {
        _selectionCenter = center;
        _selectionSize = size;
        // Example: center.y 2 and size.y 6 give a focal offset of 4.
        _currentFocalPointY = (size.y + center.y)/2;
        _isFirstSelectionChange = true;
        // The selection is stored even off the camera screens, so a later placement can use it.
        if (!isInCameraScreen())
        {
            return;
        }
        TryLookAtSelectionAtDistance();
    }

    /// <summary>
    /// Projects the four top corners of the box, at look height plus box height. It keeps the
    /// largest overshoot past the view edge and the smallest margin inside it.
    /// </summary>
    private void AdjustDistanceForBorders(float duration)
    {
        Vector3 lookPoint = GetLookPoint();

        // The box dimensions are taken as the reported size minus the reported center.
        Vector3 size = (Vector3)_selectionSize - (Vector3)_selectionCenter;
        Vector3 extents = size / 2;
        float boxY = lookPoint.y + size.y;

        float xDistance1;
        float yDistance1;

        // Find the required distances on the four corners so that we can use the furthest
        ViewportToWorldPointXY(new Vector3(lookPoint.x + extents.x, boxY, lookPoint.z + extents.z), out xDistance1, out yDistance1);
        float xMax = xDistance1;
        float yMin = yDistance1;

        ViewportToWorldPointXY(new Vector3(lookPoint.x - extents.x, boxY, lookPoint.z + extents.z), out xDistance1, out yDistance1);
        if (xDistance1 > xMax) xMax = xDistance1;
        if (yDistance1 < yMin) yMin = yDistance1;

        ViewportToWorldPointXY(new Vector3(lookPoint.x + extents.x, boxY, lookPoint.z - extents.z), out xDistance1, out yDistance1);
        if (xDistance1 > xMax) xMax = xDistance1;
        if (yDistance1 < yMin) yMin = yDistance1;

        ViewportToWorldPointXY(new Vector3(lookPoint.x - extents.x, boxY, lookPoint.z - extents.z), out xDistance1, out yDistance1);
        if (xDistance1 > xMax) xMax = xDistance1;
        if (yDistance1 < yMin) yMin = yDistance1;

        Debug.Log("XMax: " + xMax + " YMin " + yMin);

        // If any corner overshoots, the camera backs off by the largest overshoot. Only when no
        // corner overshoots and every corner has a margin does it pull in by the smallest margin.
        if (xMax > 0)
            AdjustDistanceBi(xMax, duration);
        else if (yMin > 0)
            AdjustDistanceBi(-yMin, duration);
    }

    /// <summary>
    /// Near-plane distance divided by half the near-plane width gives 1/tan of half the horizontal
    /// FOV. cTop is the depth at which the point's |x| lies on the frustum edge. Example:
    /// half-width 1, near distance 1, point x=3, z=5 gives cTop 3 and distance -2, so yDistance is
    /// 2.
    /// </summary>
    void ViewportToWorldPointXY(Vector3 worldPoint, out float xDistance, out float yDistance)
    {
        xDistance = 0.0f;
        yDistance = 0.0f;

        Vector3 min = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, Camera.main.nearClipPlane));
        Vector3 max = Camera.main.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, Camera.main.nearClipPlane));
        Vector3 extents = max - min;
        extents.y = 0;
        Vector3 centerViewPoint = (max + min) / 2;
        float cameraToViewPoint = (Camera.main.transform.position - centerViewPoint).magnitude;
        float viewHorExtents = extents.magnitude;

        Vector3 relativeToCamera = Camera.main.transform.InverseTransformPoint(worldPoint);
        float tanOfVAndHalfHDivEye = cameraToViewPoint;
        float tanOfVAndHalfHMultEye = viewHorExtents / 2;
        float x = Mathf.Abs(relativeToCamera.x);
        float cTop = x * (tanOfVAndHalfHDivEye / tanOfVAndHalfHMultEye);
        float distance = cTop - relativeToCamera.z;
        if (distance < 0)
        { 
            yDistance = -distance;
            xDistance = 0;
        }
        else
        { 
            yDistance = 0;
            xDistance = distance;
        }
    }

    /// <summary>
    /// Clamps duration+distance into [cameraOptimalMinFOV, outward raycast limit] and turns it into
    /// a fraction. Example: min 5, max 15, 10 + (-4) = 6 gives 0.1. A pull-in is raised to 0.5.
    /// </summary>
    void AdjustDistanceBi(float distance, float duration)
    {
        float max = OptimalFOV();
        float min = _currentFOV.Value.cameraOptimalMinFOV;
        float newValue = duration + distance;
        newValue = Mathf.Clamp(newValue, min, max);
        float dstRange = Mathf.InverseLerp(min, max, newValue);
        if (distance < 0 && dstRange < 0.5f)
        {
            dstRange = 0.5f;
        }
        dstRange = Mathf.Clamp(dstRange, 0, 1);
        _dstRange = dstRange;
    }

    /// <summary>
    /// Each setter retries placement, so they may arrive in any order.
    /// </summary>
    public void SetTargetPoint(Vector3 point)
    {
        _lookTarget = point;
        TryLookAtSelectionAtDistance();
    }

    public void SetCameraSettings(CameraPreviewView.CameraSettings cameraSettings)
    {
        _currentFOV = cameraSettings;
        TryLookAtSelectionAtDistance();
    }

    public void SetPreviewView(CameraPreviewView cameraPreviewView)
    {
        _cameraPreviewView = cameraPreviewView;
        TryLookAtSelectionAtDistance();
    }

    void TryLookAtSelectionAtDistance()
    {
        // Placement waits until all five inputs exist.
        if (_cameraPreviewView != null && _currentFOV != null && _lookTarget != null && _selectionSize != null && _selectionCenter != null)
        {
            Vector3 position;
            float distance = SetCameraDistance(out position);
            Camera.main.transform.position = position;
            Camera.main.transform.LookAt(GetLookPoint());
            // In RobotShop the camera is placed a second time so the new zoom fraction takes
            // effect immediately.
            if (_isFirstSelectionChange)
            {
                _isFirstSelectionChange = false;
                AdjustDistanceForBorders(distance);
                if (ScreenService.GetCurrentScreen() == GuiScreens.RobotShop)
                {
                    // This stops small shifting when auto camera switches to the next part
                    SetCameraDistance(out position);
                    Camera.main.transform.position = position;
                    Camera.main.transform.LookAt(GetLookPoint());
                }
            }
            // Every placement ends with the lerped FOV, which replaces any reset made by
            // OnCameraScreenUpdated.
            UpdateZoom(false);
        }
    }

    Vector3 GetLookPoint()
    {
        Vector3 lookPoint = (Vector3)_lookTarget;
        lookPoint.y += _currentFocalPointY;
        return lookPoint;
    }

    public void RotateCamera(Vector2 rotateValue)
    {
        if (_currentFOV == null)
        {
            return;
        }
        // Tilt moves toward minTilt when y is negative and toward maxTilt otherwise. MoveTowards
        // never passes the bound.
        if (rotateValue.y < 0)
        {
            _currentFocalPointZ = Mathf.MoveTowards(_currentFocalPointZ, _currentFOV.Value.minTilt, Mathf.Abs(rotateValue.y) * Time.deltaTime * _currentFOV.Value.cameraSpeed);
        }
        else
        {
            _currentFocalPointZ = Mathf.MoveTowards(_currentFocalPointZ, _currentFOV.Value.maxTilt, Mathf.Abs(rotateValue.y) * Time.deltaTime * _currentFOV.Value.cameraSpeed);
        }
        _currentCameraAngle += rotateValue.x*Time.deltaTime*_currentFOV.Value.cameraSpeed;
        // Wraps the yaw: 370 becomes 10 and -15 becomes 345; exactly 360 stays.
        while (360 < _currentCameraAngle)
        {
            _currentCameraAngle -= 360;
        }
        while (_currentCameraAngle < 0)
        {
            _currentCameraAngle += 360;
        }
        TryLookAtSelectionAtDistance();
    }

    public void ZoomCamera(float zoom)
    {
        float distanceToMove = zoom * Time.deltaTime * _currentFOV.Value.cameraZoomSpeed;
        // Positive zoom lowers the fraction and brings the camera nearer, within [0.01, 1].
        _dstRange -= distanceToMove;
        if (_dstRange < 0.01f)
        {
            _dstRange = 0.01f;
        }
        if (_dstRange > 1.0f)
        {
            _dstRange = 1.0f;
        }

        TryLookAtSelectionAtDistance();
    }

    /// <summary>
    /// Pitches by -(tilt + x) about x, then yaws by angle - y about up. The offsets let OptimalFOV
    /// probe neighbouring directions.
    /// </summary>
    Vector3 GetCameraForward(float x, float y)
    {
        Vector3 cameraForward = Vector3.forward;

        cameraForward = Quaternion.AngleAxis(-_currentFocalPointZ - x, Vector3.right) * cameraForward;
        cameraForward = Quaternion.AngleAxis(_currentCameraAngle - y, Vector3.up) * cameraForward;

        cameraForward.Normalize();

        return cameraForward;
    }

    /// <summary>
    /// Yaw offsets run from -10 to 9.5 degrees. The weight cos(x·18°) is 1 at 0 and 0 at ±5, and
    /// negative beyond that, which Lerp clamps to minFOV. Nearby obstructions therefore push the
    /// floor outward with fading weight.
    /// </summary>
    float SetCameraDistance(out Vector3 positionToSet)
    {
        Vector3 cameraForward = GetCameraForward(0f, 0f);
        Debug.DrawLine(Camera.main.transform.position, Camera.main.transform.position + (cameraForward) * 10.0f, Color.green);
        float maxDistance = OptimalFOV();
        float minFOV = OptimalFOV(0, 0);
        float blockedDistance = minFOV;

        float toCheck = 0;
        for (int i = -20; i < 20; i++)
        {
            float x = (float)i / 2;
            toCheck = Mathf.Cos(x * 18 * Mathf.Deg2Rad);
            float otherValue = OptimalFOV(0, x);
            float value = Mathf.Lerp(minFOV, otherValue, toCheck);
            if (value > blockedDistance)
            {
                blockedDistance = value;
            }
        }

        float minDistance = _currentFOV.Value.cameraOptimalMinFOV;
        float distance;
        // Above the change point, two curves are blended. Example: changePt 0.5, min 2, outside 6,
        // max 10, fraction 0.75 gives 5 and 8 with t 0.5, so the distance is 6.5.
        if (_dstRange > _currentFOV.Value.cameraZoomInSpeedChangePt)
        {
            float lowToHigh = Mathf.Lerp(minDistance, _currentFOV.Value.cameraRobotOutsideLerpedDistance, _dstRange);
            float highToOptimal = Mathf.Lerp(minDistance, maxDistance, _dstRange);
            float t = Mathf.InverseLerp(_currentFOV.Value.cameraZoomInSpeedChangePt, 1.0f, _dstRange);
            distance = Mathf.Lerp(lowToHigh, highToOptimal, t);
        }
        else
        {
            distance = Mathf.Lerp(minDistance, _currentFOV.Value.cameraRobotOutsideLerpedDistance, _dstRange);
        }

        // Obstruction distances act as floors over the zoomed distance.
        if (minFOV > distance)
        {
            distance = minFOV;
        }

        if (blockedDistance > distance)
        {
            distance = blockedDistance;
        }
        positionToSet = distance * cameraForward + GetLookPoint();

        return distance;
    }

    /// <summary>
    /// isFirstTime is true only from OnCameraScreenUpdated on camera screens.
    /// </summary>
    void UpdateZoom(bool isFirstTime)
    {
        if (isFirstTime)
        {
            Camera.main.fieldOfView = _currentFOV.Value.cameraFOVWhenZoomedOut;
        }
        else
        {
            Camera.main.fieldOfView = Mathf.Lerp(_currentFOV.Value.cameraFOVWhenZoomedOut, _currentFOV.Value.cameraFOVWhenZoomedIn, _dstRange);

        }
    }

    /// <summary>
    /// Casts from cameraOptimalMaxFOV out back toward the look point against layer 10. The result
    /// is the hit's distance from the look point plus 1, or cameraOptimalMinFOV when nothing is
    /// hit.
    /// </summary>
    float OptimalFOV(float x, float y)
    {
        Vector3 cameraForward = GetCameraForward(x, y);
        float optimalFOV;
        float maxFOV = _currentFOV.Value.cameraOptimalMaxFOV;

        RaycastHit hit;

        optimalFOV = _currentFOV.Value.cameraOptimalMinFOV;

        if (Physics.Raycast(GetLookPoint() + cameraForward * _currentFOV.Value.cameraOptimalMaxFOV, -cameraForward, out hit, maxFOV, 1 << 10))
        {
            optimalFOV = Vector3.Distance(GetLookPoint(), hit.point) +1.0f;
        }

        return optimalFOV;
    }
    /// <summary>
    /// Casts outward from the look point against layer 29. The nearest hit shortens
    /// cameraOptimalMaxFOV.
    /// </summary>
    float OptimalFOV()
    {
        float maxFOV = _currentFOV.Value.cameraOptimalMaxFOV;

        RaycastHit hit;
        if (Physics.Raycast(GetLookPoint(), GetCameraForward(0.0f, 0.0f), out hit, maxFOV, 1 << 29))
        {
            maxFOV = Mathf.Min(maxFOV, hit.distance);

        }

        return maxFOV;
    }
}
