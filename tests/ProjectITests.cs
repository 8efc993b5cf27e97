/*
 * Ray walking over grid cells, the listing of assignable input actions by category, and the
 * defend-the-base ticker's stats message. The ticker test sends through a dispatcher that captures
 * the serialized message. It then reads those bytes back through LookupTableData, so the sending
 * and receiving sides are checked against each other.
 */
using System.Collections.Generic;
using System.Linq;
using RCNetwork.Events;
using Rewired;
using Svelto.Command.Dispatcher;
using Svelto.DataStructures;
using UnityEngine;
using Xunit;

public class ProjectITests
{
    [Fact]
    public void AGridRayStopsAtTheFirstSolidCellAndKeepsTheEmptyCellBeforeIt()
    {
        // Build mode places a cube in the empty cell in front of the one that the ray hits.
        Int3 solid = new Int3(3, 0, 0);
        GridRaycaster.GridHit hit;
        // The ray starts at the centre of cell (0,0,0) and runs along +x; only cell (3,0,0) counts
        // as solid, so cells 1 and 2 are passed and cell 2 becomes the previous cell.
        bool found = GridRaycaster.RaycastGrid(new Ray(new Vector3(0.5f, 0.5f, 0.5f), Vector3.right), cell => cell == solid, out hit, 10f);

        Assert.True(found);
        Assert.Equal(solid, hit.Cell);
        Assert.Equal(new Int3(2, 0, 0), hit.PreviousCell);
        // From x = 0.5 the ray needs 2.5 units to reach cell 3, so a limit of 2 stops it short and
        // no hit is reported.
        Assert.False(GridRaycaster.RaycastGrid(new Ray(new Vector3(0.5f, 0.5f, 0.5f), Vector3.right), cell => cell == solid, out hit, 2f));
    }

    [Fact]
    public void TheControlsScreenListsTheAssignableActionsOfACategoryInTheirOrder()
    {
        // Action 42 is in category 7 but is not user-assignable, and 43 belongs to category 8, so
        // only 41 and 44 should be listed, in the order they were added.
        List<InputAction> configured = new List<InputAction>
        {
            new InputAction { id = 41, name = "Fire", categoryId = 7 },
            new InputAction { id = 42, name = "Console", categoryId = 7, userAssignable = false },
            new InputAction { id = 43, name = "Jump", categoryId = 8 },
            new InputAction { id = 44, name = "Zoom", categoryId = 7 },
        };
        foreach (InputAction action in configured)
        {
            // The actions go into the global ReInput mapping and are taken out again in finally,
            // so other tests never see them.
            ReInput.mapping.Actions.Add(action);
        }
        try
        {
            IEnumerable<InputAction> listed = PlayerInputService.GetInstance().GetActionsInCategory(7);

            Assert.Equal(new[] { 41, 44 }, listed.Select(action => action.id).ToArray());
        }
        finally
        {
            foreach (InputAction action in configured)
            {
                ReInput.mapping.Actions.Remove(action);
            }
        }
    }

    [Fact]
    public void DefendTheBaseStatsGoOutAsCubeCountsPerPlayerAndTypeThatComeBackFromTheirBytes()
    {
        CapturingDispatcher network = new CapturingDispatcher();
        DefendBaseBonusTicker ticker = new DefendBaseBonusTicker { NetworkDispatcher = network };
        PersistentCubeData armour = new PersistentCubeData { cubeType = new CubeTypeID(7u) };
        FasterList<CubeEntity> cubes = new FasterList<CubeEntity>();
        cubes.Add(new CubeEntity(null, armour, Byte3.zero, 0));
        cubes.Add(new CubeEntity(null, armour, Byte3.zero, 0));

        // Tracking has to be enabled before the destruction is reported, or the cubes would not be
        // counted.
        ticker.EnableTracking();
        // Player 3 loses two cubes of type 7.
        ticker.OnCubesDestroyed(3, cubes, false);
        // The tick is what sends the counts collected so far.
        ticker.Tick(0.1f);

        Assert.Equal(NetworkEvent.DefendTheBaseBonusRequest, network.SentEvent);
        Dictionary<int, Dictionary<uint, uint>> received = new LookupTableData(network.Sent).GetTable();
        // Both lost cubes appear as a count of 2 under player 3 and cube type 7.
        Assert.Equal(2u, received[3][7u]);
    }

    /// <summary>
    /// Only DispatchCommandOne records anything; the other dispatch methods ignore what they are
    /// given.
    /// </summary>
    sealed class CapturingDispatcher : INetworkCommandDispatcher
    {
        public NetworkEvent SentEvent;
        public byte[] Sent;

        public void DispatchNetworkCommand(NetworkEvent networkEvent, IDispatchableCommand command) { }
        public void DispatchNetworkCommand<T>(NetworkEvent networkEvent, IDispatchableCommand command) where T : MessageBase { }
        // Serialized at once, as the real dispatcher does: the ticker clears its table after sending.
        public void DispatchCommandOne(NetworkEvent networkEvent, MessageBase message) { SentEvent = networkEvent; Sent = message.Serialize(); }
        public void DispatchCommandTwo(NetworkEvent networkEvent, MessageBase message) { }
        public void DispatchCommandThree(NetworkEvent networkEvent, MessageBase message) { }
        public void DispatchPayloadCommand<T>(NetworkEvent networkEvent, T data, byte[] payload) { }
    }
}
