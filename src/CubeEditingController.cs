/*
 * Moves the selected cubes by an offset taken from input, but only while the editor is in lock
 * mode. Mode changes from the injected switcher set the lock flag. HandleEditingInput reads three
 * nudge axes and checks the move with the placement service. If the move is allowed, it plays a
 * sound, schedules the inverse move in the history and then performs the move.
 */
using System;
using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class CubeEditingController : IInitialize, ComponentBase3, ICharacterInputListener, IComponent

{

    [Inject]
    public IModeSwitcher ModeTracker { private get; set; }

    [Inject]
    public IVoxelGrid CubeRegistry { private get; set; }

    [Inject]
    public CubeRotationNotifier History { private get; set; }

    [Inject]
    public CubeRotationService Placement { private get; set; }

    public void RegisterMode()

    {
        ModeTracker.AddModeListener(OnModeChanged);
    }

    public void UnregisterMode()

    {
        // The null check lets this run before injection has set the switcher.
        if (ModeTracker != null)
        {
            ModeTracker.RemoveModeListener(OnModeChanged);
        }
    }

    public void HandleEditingInput(AxisValueBuffer input)

    {
        if (_isLocked)
        {
            // Axis values are truncated toward zero, so any axis value whose size is below 1
            // produces no move on that axis.
            Int3 nudgeOffset = new Int3((int)input[EditingInputAxis.NUDGE_ROBOT_X], (int)input[EditingInputAxis.NUDGE_ROBOT_Y], (int)input[EditingInputAxis.NUDGE_ROBOT_Z]);

            if (nudgeOffset != Int3.zero)
            {
                HashSet<CubeEntity> selectedCubes = CubeRegistry.GetSelectedObjects();

                if (Placement.CanMoveCubes(selectedCubes, nudgeOffset))
                {
                    // Builds the inverse offset; for example, (1,0,-1) gives (-1,0,1), so the
                    // scheduled action moves the selection back.
                    Int3 reverseOffset = new Int3(-1 * nudgeOffset.x, -1 * nudgeOffset.y, -1 * nudgeOffset.z);

                    Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.SubMenuSwap));

                    // The scheduled action reads the selection when it runs, not the set captured
                    // here.
                    History.Schedule(delegate
                    {
                        HashSet<CubeEntity> cubes = CubeRegistry.GetSelectedObjects();

                        Placement.MoveCubes(cubes, reverseOffset);
                    });

                    Action applyRotation = delegate
                    {
                        HashSet<CubeEntity> cubes = CubeRegistry.GetSelectedObjects();

                        Placement.MoveCubes(cubes, nudgeOffset);
                    };
                    
                    applyRotation();
                }

                else
                {
                    // A blocked move only plays a sound; nothing is moved or scheduled.
                    Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.CubeRotate));
                }
            }
        }
    }

    void IInitialize.OnDependenciesInjected()

    {
        ModeTracker.AddModeListener(OnModeChanged);
    }

    private void OnModeChanged(Mode mode)

    {
        // Any mode other than Lock turns nudging off.
        _isLocked = mode == Mode.Lock;
    }

    private bool _isLocked;
}
