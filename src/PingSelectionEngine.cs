/*
 * Picks a ping from mouse movement. An input listener starts a flick while the minimap context is
 * active and any of input axes 16 to 18 is positive. At that point it records the mouse position
 * in mirrored coordinates as the origin. Tick then measures how far the mouse has moved from that
 * origin. Past a threshold scaled by minimap size, Tick hovers one of three ping buttons chosen by
 * angle and un-hovers the other two; inside the threshold it un-hovers all three. The minimap and
 * button panel arrive through Add, and both must be present while input and ticks run.
 */
using           System;
using           UnityEngine;
using           Fabric;
using          Simulation;
using          Svelto.ES.Legacy;
using          Svelto.IoC;
using          Svelto.Ticker.Legacy;

sealed class PingSelectionEngine : IEngine, ITickable, IInitialize
{
    /// <summary>
    /// Set by Add and cleared by Remove. Tick and the input listener use it without a null check.
    /// </summary>
    MinimapComponent _PingContext;
    PingButtonPanel _cachedSelectedPing;

    /// <summary>
    /// Stays true from the input that starts a flick until an input where all three axes are zero.
    /// Tick returns immediately while it is false.
    /// </summary>
    bool _isFlickingFromChat;
    /// <summary>
    /// The raw mouse position captured when the flick began. Tick passes it to the bound check to
    /// choose the distance multiplier.
    /// </summary>
    Vector3 _curAngle;
    /// <summary>
    /// The flick origin in mirrored coordinates, where x becomes Screen.width − x + offset.x and y
    /// becomes y − offset.y.
    /// </summary>
    Vector3 _initialMouseDownPos;

    public PingSelectionEngine()
    {

    }

    public void OnDependenciesInjected()
    {
         
    }

    public Type[] AcceptedComponents()
    {
        return new[] { typeof(MinimapComponent), typeof(PingButtonPanel), typeof(EntityComponentBase) };
    }

    /// <summary>
    /// EntityComponentBase is tested first, so a component of that type only registers the input
    /// listener.
    /// </summary>
    public void Add(IComponent component)
    {
        if (component is EntityComponentBase)
            (component as EntityComponentBase).AddInputListener(OnChatStateChanged);
        else if (component is MinimapComponent)
            _PingContext = component as MinimapComponent;
        else if (component is PingButtonPanel)
            _cachedSelectedPing = component as PingButtonPanel;
    }

    public void Remove(IComponent component)
    {
        if (component is EntityComponentBase)
            (component as EntityComponentBase).RemoveInputListener(OnChatStateChanged);
        else if (component is MinimapComponent)
            _PingContext = null;
        else if(component is PingButtonPanel)
            _cachedSelectedPing = null;
    }

    public void Tick(float deltaSec)
    {
        if (_isFlickingFromChat == false) return;

        float unscaledHalfMapSize;
        float scaledHalfMapSize;
        float angle;

        Vector2 offset = _PingContext.GetPixelOffset();
        scaledHalfMapSize   = _PingContext.GetScaledHalfMapSize();
        unscaledHalfMapSize = _PingContext.GetUnscaledHalfMapSize();

        Vector3 mousePos          = Input.mousePosition;
        // Uses the same mirroring as the stored origin, so the subtraction below compares like
        // with like.
        Vector3 outsideCirclePoint = new Vector3(Screen.width - mousePos.x + offset.x, mousePos.y - offset.y, mousePos.z);

        Vector3 mouseAdjustedDir = outsideCirclePoint - _initialMouseDownPos;
        // Negating x cancels the mirroring, so moving the mouse right gives a positive x.
        mouseAdjustedDir = new Vector3(-mouseAdjustedDir.x, mouseAdjustedDir.y, mouseAdjustedDir.z);

        // Vector3.Angle is unsigned, from 0 to 180 degrees away from up. The dot product with
        // right supplies the sign, which makes rightward movement negative. Example: movement (10,
        // 10) gives 45 degrees, the dot product is 10, which is positive, so the angle becomes
        // −45.
        angle = Vector3.Angle(Vector3.up, mouseAdjustedDir);
        float signedAngle = Vector3.Dot(Vector3.right, mouseAdjustedDir);

        float currentUniformMapSize = 1.0f;

        if (signedAngle > 0)
            angle = -angle;

        // The multiplier depends on where the flick started: 2 if that point lies outside the map
        // bounds, otherwise 1.5.
        if (IsMouseOutBoundHighUniformMapSize(_curAngle))
            currentUniformMapSize = 2.0f;
        else
            currentUniformMapSize = 1.5f;
       
        // Dead-zone radius is 16 × (scaled half size / unscaled half size) × multiplier. For
        // example, 150 / 100 with a multiplier of 1.5 gives 36 pixels. Inside that radius all
        // buttons reset and the selection becomes UNKNOWN.
        if (mouseAdjustedDir.magnitude > 16f * (scaledHalfMapSize / unscaledHalfMapSize) * currentUniformMapSize)
        {
            // An angle past +60 degrees (leftward) picks DANGER, past −60 degrees (rightward)
            // picks MOVE_HERE, and the upward cone between them picks GOING_HERE.
            if (angle > 60f)
            {
                callPing(true, PingType.DANGER);
                callPing(false, PingType.MOVE_HERE);
                callPing(false, PingType.GOING_HERE);
            }
            else if (angle < -60f)
            {
                callPing(true, PingType.MOVE_HERE);
                callPing(false, PingType.GOING_HERE);
                callPing(false, PingType.DANGER);
            }
            else if (angle < 60f && angle > -60f)
            {
                callPing(true, PingType.GOING_HERE);
                callPing(false, PingType.MOVE_HERE);
                callPing(false, PingType.DANGER);
            }
        }
        else
        {
            callPing(false, PingType.MOVE_HERE);
            callPing(false, PingType.GOING_HERE);
            callPing(false, PingType.DANGER);
            _cachedSelectedPing.SetSelectedPingType(PingType.UNKNOWN);
        }
    }

    void OnChatStateChanged(CharacterInputState state)
    {
        // Each of these axes is treated as a flag: any value above zero starts a flick or keeps it
        // going.
        float chatEditFieldFocused = state.axisValues[16];
        float chatSummaryViewOpen = state.axisValues[17];
        float chatSfullVersionOpen = state.axisValues[18];

        // While the context is inactive, the flick state is left alone; it is neither started nor
        // ended.
        if (_PingContext.GetIsPingContextActive() == true)
        {
            if (chatEditFieldFocused > 0 || chatSummaryViewOpen > 0 || chatSfullVersionOpen > 0)
            {
                // The origin is captured only on the first qualifying input, so later inputs in
                // the same flick do not move it.
                if (!_isFlickingFromChat)
                {
                    _curAngle = Input.mousePosition;
                    Vector2 offset = _PingContext.GetPixelOffset();
                    _initialMouseDownPos = new Vector3(Screen.width - _curAngle.x + offset.x, _curAngle.y - offset.y, _curAngle.z);

                    _isFlickingFromChat = true;
                }
            }
            else
                _isFlickingFromChat = false;
        }
    }

    /// <summary>
    /// Mirrors the point the same way Tick does. Returns true when either coordinate exceeds twice
    /// the scaled half size; negative coordinates never count as out of bounds.
    /// </summary>
    bool IsMouseOutBoundHighUniformMapSize(Vector3 virtualPointPosition)
    {
        Vector2 offset             = _PingContext.GetPixelOffset();
        float scaledHalfMapSize   = _PingContext.GetScaledHalfMapSize();

        Vector3 outsideCirclePoint = new Vector3(Screen.width - virtualPointPosition.x + offset.x, virtualPointPosition.y - offset.y, virtualPointPosition.z);

        
        if (outsideCirclePoint.x > scaledHalfMapSize * 2 || outsideCirclePoint.y > scaledHalfMapSize * 2)
            return true;

        return false;
    }

    /// <summary>
    /// Changes a button only if it is enabled and not already in the target state, so repeated
    /// ticks do not replay the sound or reselect. Selecting sets Hover, scales the button, records
    /// it as selected and posts a sound event. Deselecting restores Normal and the scale but leaves
    /// the recorded selection unchanged.
    /// </summary>
    void callPing(bool condition, PingType type)
    {
        if (_cachedSelectedPing.GetButtonsEnabledOfType(type))
        {
            if (condition)
            {
                if (_cachedSelectedPing.GetStateButtonsOfType(type) != UIButtonColor.State.Hover)
                {
                    _cachedSelectedPing.SetStateButtonsOfType(type, UIButtonColor.State.Hover);
                    _cachedSelectedPing.SetHoverButtonScalerOfType(type, true);
                    _cachedSelectedPing.SetSelectedPingType(type);
                    EventManager.Instance.PostEvent("Play_SC_hover_trans", EventAction.PlaySound);
                }
            }
            else
            {
                if (_cachedSelectedPing.GetStateButtonsOfType(type) != UIButtonColor.State.Normal)
                {
                    _cachedSelectedPing.SetStateButtonsOfType(type, UIButtonColor.State.Normal);
                    _cachedSelectedPing.SetHoverButtonScalerOfType(type, false);
                }
            }
        }
    }
}
