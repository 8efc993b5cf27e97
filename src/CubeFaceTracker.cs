using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Holds drag and snap state for a cube face, plus a hold timer measured in Time.time.
/// </summary>
internal sealed class CubeFaceTracker
{
    public Vector3 offset = Vector3.zero;

    public float scale = 1f;

    public Vector3 direction = Vector3.zero;

    public bool isActive;

    public float rotation;

    public Vector3 startPosition = Vector3.zero;

    public float distance;

    public bool isLocked;

    public bool isDragging;

    public Vector3 lastPosition = Vector3.zero;

    public Vector3 targetPosition = Vector3.zero;

    public bool isSnapped;

    /// <summary>
    /// The leg's share of the machine's mass, which the leg controller hands out and the leg's blender
    /// weighs the light and heavy movement by.
    /// </summary>
    public float mass;

    public bool IsFrontOrBack()
    {
        return this.isFrontOrBack;
    }

    private void SetFrontOrBack(bool value)
    {
        this.isFrontOrBack = value;
    }

    public CubeFace GetFace()
    {
        return this.face;
    }

    /// <summary>
    /// Setting the face also refreshes the cached front-or-back flag, so the face should only be
    /// changed through this method.
    /// </summary>
    public void SetFace(CubeFace value)
    {
        this.face = value;
        this.SetFrontOrBack(this.face == CubeFace.Front || this.face == CubeFace.Back);
    }

    public bool IsTimerRunning()
    {
        return this.timerRunning;
    }

    public void SetTimerRunning(bool value)
    {
        // The start time is recorded only on a switch from off to on, so calling it again while
        // running does not restart the timer.
        if (value == true && this.timerRunning == false)
        {
            this.timerStart = Time.time;
        }

        this.timerRunning = value;
    }

    public bool HasHeldLongEnough()
    {
        // The check is strictly greater than the hold duration, and it is always false while the
        // timer is stopped.
        return this.timerRunning == true && Time.time - this.timerStart > this.holdDuration;
    }

    public CubeFaceTracker(Transform t, float h)
    {
        this.startPosition = t.position;
        this.holdDuration = h;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isFrontOrBack;

    private CubeFace face;

    private bool timerRunning;

    private float timerStart;

    private float holdDuration;

    // The rest of a leg's state that its controllers share: its speed and the height it keeps,
    // whether it pushes mirrored, where its foot stood last, was planted and stood when the leg
    // stopped, and where the body stood then.
    public float speed;
    public float targetHeight;
    public bool isMirrored;
    public Vector3 previousFootPosition;
    public Vector3 plantedFootPosition;
    public Vector3 stopFootPosition;
    public Vector3 stopBodyPosition;
}
