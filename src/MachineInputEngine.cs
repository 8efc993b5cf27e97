/*
 * Each tick, while the game state is enabled, this turns every machine node's raw input into
 * movement vectors and weapon signals. Nodes owned by the local player are skipped while the
 * observed flag is true. The flag is subscribed in the constructor and must be unsubscribed
 * through OnFrameworkDestroyed. The framework must set nodesDB before the first Tick.
 */
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.Ticker.Legacy;

internal sealed class MachineInputEngine : ITickable, IQueryableNodeEngine, IWaitForFrameworkDestruction, ITickableBase, IEngine
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private EnabledState gameState;
    private Svelto.ECS.IEngineNodeDB engineNodesDB;
    /// <summary>
    /// Set by the BoolObserver. While true, the local player's nodes are skipped.
    /// </summary>
    private bool skipFlaggedNodes;
    private IntObservable fireObservable;
    private ObserverHub2 tauntObserver;
    private BoolObserver flagObserver;

    public MachineInputEngine(IntObservable a, BoolObserver b, ObserverHub2 c)
    {
        this.flagObserver = b;
        b.AddAction(new Svelto.Observer.ObserverAction<bool>(this.OnFlagChanged));
        this.fireObservable = a;
        this.tauntObserver = c;
    }

    [Svelto.IoC.Inject]
    public EnabledState GameState
    {
        private get
        {
            return this.gameState;
        }
        set
        {
            this.gameState = value;
        }
    }

    public Svelto.ECS.IEngineNodeDB nodesDB
    {
        set
        {
            this.engineNodesDB = value;
        }
    }

    private Svelto.ECS.IEngineNodeDB GetNodesDB() => this.engineNodesDB;

    public void OnFrameworkDestroyed()
    {
        this.flagObserver.RemoveAction(new Svelto.Observer.ObserverAction<bool>(this.OnFlagChanged));
    }

    private void OnFlagChanged(ref bool a)
    {
        this.skipFlaggedNodes = a;
    }

    private void UpdateMovementInput(EntityNode3 a)
    {
        AnalogInputSource input = a.inputSource;
        MachineInputData machineInput = input.machineInput;
        int num1;
        // Only the sign of each axis is kept for the digital vector: any positive value gives 1,
        // any negative value gives -1, and zero gives 0.
        if ((double) machineInput.horizontalAxis > 0.0)
            num1 = 1;
        else if ((double) machineInput.horizontalAxis < 0.0)
            num1 = -1;
        else
            num1 = 0;
        int num2 = num1;
        int num3;
        if ((double) machineInput.forwardAxis > 0.0)
            num3 = 1;
        else if ((double) machineInput.forwardAxis < 0.0)
            num3 = -1;
        else
            num3 = 0;
        int num4 = num3;
        int num5;
        // Upward wins over down and left wins over right when both buttons are held.
        if (machineInput.moveUpwards)
            num5 = 1;
        else if (machineInput.moveDown)
            num5 = -1;
        else
            num5 = 0;
        int num6;
        if (machineInput.strafeLeft)
            num6 = 1;
        else if (machineInput.strafeRight)
            num6 = -1;
        else
            num6 = 0;
        int num7 = num6;
        // Component order is horizontal, vertical, forward, strafe. For example, horizontal -0.4,
        // forward 0.7, both vertical buttons held and strafe right give digital (-1, 1, 1, -1) and
        // analog (-0.4, 1, 0.7, -1).
        input.digitalInput = new UnityEngine.Vector4((float) num2, (float) num5, (float) num4, (float) num7);
        input.analogInput = new UnityEngine.Vector4(machineInput.horizontalAxis, (float) num5, machineInput.forwardAxis, (float) num7);
    }

    public void Tick(float a)
    {
        if (!this.GameState.IsEnabled)
            return;
        FasterReadOnlyListCast<INode, EntityNode3> fasterReadOnlyListCast = this.GetNodesDB().QueryNodes<EntityNode3>();
        for (int index = 0; index < fasterReadOnlyListCast.Count; ++index)
        {
            EntityNode3 node = fasterReadOnlyListCast[index];
            // A node is processed unless the skip flag is set and the node belongs to the local
            // player.
            if (!this.skipFlaggedNodes || !node.bodyData.IsLocalPlayer())
            {
                this.UpdateMovementInput(node);
                this.UpdateWeaponInput(node.inputSource, node.ID);
            }
        }
    }

    private void UpdateWeaponInput(AnalogInputSource a, int b)
    {
        MachineInputData machineInput = a.machineInput;
        // Fire values are copied every tick. Fire events go out only while fire1 is above zero,
        // carrying the node ID to both the shared observable and the node's own dispatcher.
        a.fire1 = machineInput.fire1;
        if ((double) machineInput.fire1 > 0.0)
        {
            this.fireObservable.Dispatch(ref b);
            a.firePressed.Dispatch(ref b);
        }
        a.fire2 = machineInput.fire2;
        // The zoom dispatch runs on every tick for each processed node, not only when a zoom input
        // is held.
        a.zoomPressed.Dispatch(ref b);
        if (machineInput.taunt)
            this.tauntObserver.Dispatch();
    }
}
