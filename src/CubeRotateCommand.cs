/*
 * Moves the selected cubes of the current machine by the model's centre, truncated toward zero on
 * x and z, and schedules a move back by the opposite offset. Execute builds an ExecuteContext
 * holding the command and the offset, and a SwapCubeContext adds the reverse offset. The methods
 * of SwapCubeContext become the deferred move and the immediate move, and each reads the selection
 * again when it runs. A zero offset does nothing, and a refused move only posts a sound.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Fabric;
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

internal sealed class CubeRotateCommand : IInjectableCommand<string>, ICommand
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IVoxelGrid cubeGridProvider;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CubeRotationNotifier cubeRotationNotifier;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ScreenNavigator commandRuntime;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CubeRotationService cubeRotationService;

    [Inject]
    internal ScreenNavigator CommandRuntime
    {
        private get
        {
            ScreenNavigator obj;
            obj = this.commandRuntime;
            return obj;
        }
        set
        {
            this.commandRuntime = value;
            return;
        }
    }

    [Inject]
    internal IVoxelGrid CubeGridProvider
    {
        private get
        {
            IVoxelGrid obj;
            obj = this.cubeGridProvider;
            return obj;
        }
        set
        {
            this.cubeGridProvider = value;
            return;
        }
    }

    [Inject]
    internal CubeRotationService CubeRotationService
    {
        private get
        {
            CubeRotationService obj;
            obj = this.cubeRotationService;
            return obj;
        }
        set
        {
            this.cubeRotationService = value;
            return;
        }
    }

    [Inject]
    internal CubeRotationNotifier CubeRotationNotifier
    {
        private get
        {
            CubeRotationNotifier obj;
            obj = this.cubeRotationNotifier;
            return obj;
        }
        set
        {
            this.cubeRotationNotifier = value;
            return;
        }
    }

    public CubeRotateCommand()
    {
        return;
    }

    public void Execute()
    {
        CubeRotateCommand.ExecuteContext context;
        MachineModel machineModel;
        HashSet<CubeEntity> block;
        Vector3 vector3;
        CubeRotateCommand.SwapCubeContext swapContext;
        Action action;
        context = new CubeRotateCommand.ExecuteContext();
        context.command = this;
        machineModel = this.CubeGridProvider.GetMachineModel();
        vector3 = this.CubeGridProvider.GetModelCentre(machineModel);
        // Casting truncates toward zero and drops y. A centre of (2.7, 5, -1.2) gives (2, 0, -1),
        // while (0.9, 3, -0.4) gives zero, and the command returns without a sound.
        context.offset = new Int3((int)vector3.x, 0, (int)vector3.z);
        if (context.offset == Int3.zero)
        {
            return;
        }
        block = this.CubeGridProvider.GetSelectedObjects();
        // When the service refuses the move, only the CubeRotate sound is posted and no cube
        // moves.
        if (!this.CubeRotationService.CanMoveCubes(block, context.offset))
        {
            EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.CubeRotate));
            return;
        }
        swapContext = new CubeRotateCommand.SwapCubeContext();
        swapContext.context = context;
        EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.SubMenuSwap));
        // Negates each component, so (2, 0, -1) becomes (-2, 0, 1).
        swapContext.reverseOffset = new Int3(-1 * context.offset.x, -1 * context.offset.y, -1 * context.offset.z);
        action = new Action(swapContext.ClearAtReverseOffset);
        // The move back is handed to the notifier's Schedule, and the forward move is invoked
        // directly right after.
        this.CubeRotationNotifier.Schedule(action);
        action = new Action(swapContext.ClearAtCubePosition);
        action.Invoke();
        return;
    }

    /// <summary>
    /// The string parameter is ignored, and the same instance is returned.
    /// </summary>
    public ICommand Inject(string parameter)
    {
        return this;
    }

    /// <summary>
    /// Holds the state of the two move actions. Both re-read the selection, so the scheduled move
    /// acts on whatever is selected when it runs, not necessarily the set that CanMoveCubes
    /// checked.
    /// </summary>
    private sealed class SwapCubeContext
    {
        internal Int3 reverseOffset;
        internal CubeRotateCommand.ExecuteContext context;

        public SwapCubeContext()
        {
            return;
        }

        internal void ClearAtReverseOffset()
        {
            HashSet<CubeEntity> blocks = this.context.command.CubeGridProvider.GetSelectedObjects();
            this.context.command.CubeRotationService.MoveCubes(blocks, this.reverseOffset);
            return;
        }

        internal void ClearAtCubePosition()
        {
            HashSet<CubeEntity> blocks = this.context.command.CubeGridProvider.GetSelectedObjects();
            this.context.command.CubeRotationService.MoveCubes(blocks, this.context.offset);
            return;
        }
    }

    /// <summary>
    /// Shared by both moves. The command gives access to the injected services, and the offset is
    /// the forward move.
    /// </summary>
    private sealed class ExecuteContext
    {
        internal Int3 offset;
        internal CubeRotateCommand command;

        public ExecuteContext()
        {
            return;
        }
    }
}
