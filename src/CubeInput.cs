/*
 * Turns values from the nearest ancestor MachineInputData into input properties that other code
 * can read. Awake caches the transform and starts UpdateInput on the TaskRunner. That loop
 * advances once per yield for as long as the cached transform is not destroyed. Until a wrapper is
 * found, it searches the ancestors and zeroes every value; after that, it copies the axes and
 * buttons on each step. ToggleDirection can invert the forward and turning axes, and Reset turns
 * both inversions off. The direction properties read the sign of the stored axes.
 */
using UnityEngine;
using System.Collections;

internal sealed class CubeInput : MonoBehaviour
{
    //values sent to the bits of code that want to know what the user input is
    private float _forward;

    private float _right;

    private float _up;

    private bool _fire;

    private bool _fire2;

    private bool _pulseAR;

    private bool _toggleForwardInput = false;

    private bool _toggleTurningInput = false;

    private bool _strafeLeft;

    private bool _strafeRight;

    private Transform T;

    public MachineInputData inputWrapper;
    
    public bool Forward
    {
        get { return _forward > 0f; }
    }

    public bool Back
    {
        get { return _forward < 0f; }
    }

    public bool Right
    {
        get { return _right > 0f; }
    }

    public bool Left
    {
        get { return _right < 0f; }
    }

    public bool Up
    {
        get { return _up > 0f; }
    }

    public bool Down
    {
        get { return _up < 0f; }
    }

    public bool Fire
    {
        get { return _fire; }
    }

    public bool Fire2
    {
        get { return _fire2; }
    }

    public bool PulseAR
    {
        get { return _pulseAR; }
    }

    public bool ToggleForwardInput 
    {
        get { return _toggleForwardInput; }
    }

    public bool ToggleTurningInput 
    {
        get { return _toggleTurningInput; }
    }

    public bool StrafeLeft 
    {
        get { return _strafeLeft; }
    }

    public bool StrafeRight 
    {
        get { return _strafeRight; }
    }

    void Awake()
    {
        // A destroyed Unity object compares equal to null, so caching the transform lets the
        // UpdateInput loop end once this object is gone.
        T = transform;

        TaskRunner.Instance.Run(UpdateInput);
    }

    private void FindInputWrapper()
    {
        if (T != null)
        {
            // The search starts at the parent rather than this object. It stops at the root or as
            // soon as a wrapper has been assigned.
            for (var tmp = T.parent; tmp != null && inputWrapper == null; tmp = tmp.parent)
            {
                var comps = tmp.GetComponents<MonoBehaviour>();

                // All components on one object are checked, so if it holds several
                // MachineInputData instances, the last one wins.
                foreach (var c in comps)
                {
                    if (c is MachineInputData)
                    {
                        this.inputWrapper = c as MachineInputData;
                    }
                }
            }
        }
    }

    private IEnumerator UpdateInput()
    {
        while (T != null)
        {
            if (inputWrapper == null)
            {
                FindInputWrapper();

                // Values are zeroed so no stale input is reported while there is no wrapper. The
                // toggle flags are left unchanged.
                _forward = 0f;
                _right = 0f;
                _up = 0f;
                _fire = false;
                _fire2 = false;
                _pulseAR = false;
                _strafeLeft = false;
                _strafeRight = false;

                yield return null;

                continue;
            }

            _forward = this.inputWrapper.forwardAxis;

            _right = this.inputWrapper.horizontalAxis;
            
            // Inversion is applied after copying, so a forwardAxis of 0.7 becomes -0.7 and Back
            // reads true instead of Forward.
            if (_toggleForwardInput)
            {
                _forward *= -1.0f;
            }
            
            if (_toggleTurningInput)
            {
                _right *= -1.0f;
            }

            // If both moveUpwards and moveDown are set, upward movement wins.
            if (this.inputWrapper.moveUpwards)
            {
                _up = 1f;
            }
            else if (this.inputWrapper.moveDown)
            {
                _up = -1f;
            }
            else 
            {
                _up = 0f;
            }

            // The 0.001 threshold treats tiny analog trigger values as not pressed.
            _fire = this.inputWrapper.fire1 > 0.001f;
            
            _fire2 =  this.inputWrapper.fire2 > .001f;
            
            _pulseAR = this.inputWrapper.pulseAR;
            
            _strafeLeft = this.inputWrapper.strafeLeft;
            
            _strafeRight = this.inputWrapper.strafeRight;
            
            yield return null;
        }
    }

    public void Reset()
    {
        _toggleForwardInput = false;
        
        _toggleTurningInput = false;
    }

    /// <summary>
    /// Each true argument flips its flag, so calling twice with the same arguments restores the
    /// original direction.
    /// </summary>
    public void ToggleDirection(bool toggleForwardInput, bool toggleTurningInput)
    {
        if (toggleTurningInput)
        {
            _toggleTurningInput = !_toggleTurningInput;
        }
        
        if (toggleForwardInput)
        {
            _toggleForwardInput = !_toggleForwardInput;
        }
    }

    /// <summary>
    /// Both the wrapper's flag and the cached copy are cleared, so the next step does not read the
    /// pulse back in. inputWrapper must already be found, because it is dereferenced here.
    /// </summary>
    public void ClearPulseAR()
    {
        inputWrapper.pulseAR = false;

        _pulseAR = false;
    }
}
