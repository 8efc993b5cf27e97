/*
 * Keeps build-mode mirroring state: whether mirroring is on, and the mirror line's offset.
 * Listeners are notified on each change. Editing input toggles the mirror and moves the line one
 * step at a time. The offset is clamped to the grid width and turned into a cell position plus a
 * half-step axis. Static copies of the last state let a new instance restore it on its first entry
 * into build mode after injection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

internal sealed class MirrorModeController : ComponentBase3, Svelto.IoC.IInitialize, ICharacterInputListener, Svelto.ES.Legacy.IComponent
{
    [Svelto.IoC.Inject]
    public WorldSwitchNotifier WorldSwitchService
    {
        private get { return _injected_worldSwitchService; }
        set { _injected_worldSwitchService = value; }
    }

    [Svelto.IoC.Inject]
    public IVoxelGrid GridConfig
    {
        private get { return _injected_gridConfig; }
        set { _injected_gridConfig = value; }
    }

    WorldSwitchNotifier _injected_worldSwitchService;
    IVoxelGrid          _injected_gridConfig;

    /// <summary>
    /// Both events start with an empty static handler, so raising them needs no null check even
    /// after every added listener is removed.
    /// </summary>
    event Action<bool>     OnMirrorToggled = MirroredEnabled;
    event Action<int, int> OnPositionOffsetChanged = MirroredPositionOffsetChanged;

    /// <summary>
    /// Static, so these outlive the instance and are reapplied once by the next instance entering
    /// build mode.
    /// </summary>
    static bool previousEnabled;
    static int  previousOffset;

    bool mirroredEnabled;
    bool _editMode = true;
    bool previousStateRestored;
    int  mirroredOffset;

    public bool IsMirrorEnabled()
    {
        return mirroredEnabled;
    }

    public void AddMirrorChangedListener(Action<bool> amirroredenabled)
    {
        this.OnMirrorToggled += amirroredenabled;
    }

    public void RemoveMirrorChangedListener(Action<bool> amirroredenabled)
    {
        this.OnMirrorToggled -= amirroredenabled;
    }

    public void AddMirrorLineListener(Action<int, int> aposition)
    {
        this.OnPositionOffsetChanged += aposition;
    }

    public void RemoveMirrorLineListener(Action<int, int> aposition)
    {
        this.OnPositionOffsetChanged -= aposition;
    }

    void Svelto.IoC.IInitialize.OnDependenciesInjected()
    {
        WorldSwitchService.AddModeChangedListener(WorldSwitched);

        previousStateRestored = false;
    }

    void WorldSwitched(WorldSwitchMode aworldswitchmode)
    {
        // Outside build mode listeners are told mirroring is off, but mirroredEnabled is kept, so
        // returning reports the stored value again.
        _editMode = aworldswitchmode == WorldSwitchMode.BuildMode;
        OnMirrorToggled(mirroredEnabled && _editMode);

        // Runs once per instance. Because mirroredEnabled and mirroredOffset start at false and 0,
        // toggling and adding previousOffset rebuild the remembered state, and _editMode is
        // already true so the toggle takes effect.
        if (_editMode && !previousStateRestored)
        {
            if (previousEnabled)
                ToggleMirror(false);

            if (previousOffset != 0)
                UpdateMirrorPosition(previousOffset);
            
            previousStateRestored = true;
        }
    }
    
    public void HandleEditingInput(AxisValueBuffer aeditinginput)
    {
        var editingMode = _editMode;
        // Only an axis value of exactly 1 toggles.
        if (editingMode && aeditinginput[EditingInputAxis.MIRROR_MODE] == 1)
            ToggleMirror(false);

        var mirrorEnabled = mirroredEnabled;
        // The line moves only while mirroring is on; values beyond ±0.5 step it one unit per call,
        // and values in between do nothing.
        if (mirrorEnabled)
        {
            if (aeditinginput[EditingInputAxis.MOVE_MIRROR_LINE] > 0.5f)
                UpdateMirrorPosition(1);
            else if (aeditinginput[EditingInputAxis.MOVE_MIRROR_LINE] < -0.5f)
                UpdateMirrorPosition(-1);
        }
    }

    /// <summary>
    /// With overrideMemory set and mirroring off, only the remembered state is cleared, so the next
    /// instance will not re-enable it. With mirroring on, it falls through to a normal toggle,
    /// which applies only in edit mode.
    /// </summary>
    public void ToggleMirror(bool overrideMemory)
    {
        if (overrideMemory && !mirroredEnabled)
        {
            previousEnabled = false;
            return;
        }

        if (_editMode)
        {
            Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
            mirroredEnabled = !mirroredEnabled;
            OnMirrorToggled(mirroredEnabled && _editMode);

            previousEnabled = mirroredEnabled;
        }
    }
    
    void UpdateMirrorPosition(int animetric)
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonHover));
        
        mirroredOffset += animetric;
        // The offset stays within the grid's x size minus one on each side; for a grid 10 wide the
        // range is -9 to 9.
        mirroredOffset = Mathf.Clamp(mirroredOffset, -GridConfig.GetGridSize().x + 1, GridConfig.GetGridSize().x - 1);
        
        int num, axistype;
        CalcPosition(mirroredOffset, out num, out axistype);
        
        OnPositionOffsetChanged(num, axistype);
        
        previousOffset = mirroredOffset;
    }
    public void GetMirrorLine(out int position, out int axis)
    {
        CalcPosition(mirroredOffset, out position, out axis);
    }

    /// <summary>
    /// Each offset unit is half a cell. Position is the offset halved toward zero, and an odd
    /// offset sets axistype to its sign. Offset 5 gives position 2, axis 1; offset -3 gives -1,
    /// axis -1; offset 4 gives 2, axis 0.
    /// </summary>
    void CalcPosition(int aoffset, out int position, out int axistype)
    {
        axistype = 0;

        if ((mirroredOffset & 1) == 1)
        {
            int num;
            if (mirroredOffset > 0)
                num = 1;
            else
                num = -1;
            axistype = num;
        }
        position = mirroredOffset / 2;
    }

    static void MirroredEnabled(bool value)
    {
    }

    static void MirroredPositionOffsetChanged(int value1, int value2)
    {
    }
}
