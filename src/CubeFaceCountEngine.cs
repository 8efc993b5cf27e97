/*
 * Keeps two lists of locally owned PlayerDataNode entries, split by whether ownership is
 * ControlKind.MechWalker, and tells every node in a list how many up and down links its list
 * holds. Add and Remove maintain the lists and hook the isPartDisabled notification, which moves
 * nodes out and back in as parts are disabled or re-enabled. Tick recounts a list only when its
 * Count differs from the count stored at the last recount, so one add and one remove between two
 * ticks leave the links unchanged.
 */
using UnityEngine;

internal sealed class CubeFaceCountEngine : Svelto.ECS.SingleNodeEngine<PlayerDataNode>, Svelto.Ticker.Legacy.ITickable, Svelto.ECS.IQueryableNodeEngine, Svelto.Ticker.Legacy.ITickableBase, Svelto.ECS.IEngine
{
    protected override void Add(PlayerDataNode node)
    {
        if (!(node.cubeData.IsLocal()))
        {
            return;
        }

        this.Register(node);
        node.ownerInfo.isPartDisabled.NotifyOnValueSet(this.OnPartDisabledChanged);
    }

    private void Register(PlayerDataNode node)
    {
        if (node.ownership.type == ControlKind.MechWalker)
        {
            this.verticalNodes.Add(node);
        }
        else
        {
            this.otherNodes.Add(node);
        }
    }

    protected override void Remove(PlayerDataNode node)
    {
        if (!(node.cubeData.IsLocal()))
        {
            return;
        }

        this.Unregister(node);
        node.ownerInfo.isPartDisabled.StopNotify(this.OnPartDisabledChanged);
    }

    private void Unregister(PlayerDataNode node)
    {
        if (node.ownership.type == ControlKind.MechWalker)
        {
            this.verticalNodes.UnorderedRemove(node);
        }
        else
        {
            this.otherNodes.UnorderedRemove(node);
        }
    }

    public void Tick(float deltaSec)
    {
        if (this.verticalCount != this.verticalNodes.Count)
        {
            this.UpdateVerticalLinks();
            this.verticalCount = this.verticalNodes.Count;
        }
        if (this.otherCount != this.otherNodes.Count)
        {
            this.UpdateOtherLinks();
            this.otherCount = this.otherNodes.Count;
        }
    }

    private void OnPartDisabledChanged(int nodeId, bool disabled)
    {
        PlayerDataNode node;
        // The ID is resolved again through the node DB, and only local nodes are moved, matching
        // the test in Add and Remove.
        if (this.GetNodesDB().TryQueryNode<PlayerDataNode>(nodeId, out node) && node.cubeData.IsLocal())
        {
            if (disabled)
            {
                this.Unregister(node);
            }
            else
            {
                this.Register(node);
            }
        }
    }

    /// <summary>
    /// Up and down links come from each walker's pitch face: pitch faces Up, Up, Down give every
    /// walker SetUpLinks(2) and SetDownLinks(1). Thrust faces are tallied into verticalFaceCounts,
    /// which is cleared first so each recount starts from zero.
    /// </summary>
    private void UpdateVerticalLinks()
    {
        System.Array.Clear(this.verticalFaceCounts, 0, this.verticalFaceCounts.Length);
        int num = 0;
        int num2 = 0;
        for (int i = 0; i < this.verticalNodes.Count; i++)
        {
            PlayerDataNode node = this.verticalNodes[i];
            this.verticalFaceCounts[(int)node.physicsState.GetThrustFace()]++;
            CubeFace cubeFace = node.physicsState.GetPitchFace();
            if (cubeFace == CubeFace.Up)
            {
                num++;
            }
            else if (cubeFace == CubeFace.Down)
            {
                num2++;
            }
        }

        for (int j = 0; j < this.verticalNodes.Count; j++)
        {
            PlayerDataNode node = this.verticalNodes[j];
            node.visuals.SetDownLinks(num2);
            node.visuals.SetUpLinks(num);
        }
    }

    /// <summary>
    /// Opposite faces share a counter pair, so a node thrusting Up or Down raises both index 0 and
    /// index 1; with two Up and one Down nodes every node gets SetUpLinks(3) and SetDownLinks(3).
    /// Any other face value is not counted.
    /// </summary>
    private void UpdateOtherLinks()
    {
        System.Array.Clear(this.faceCounts, 0, this.faceCounts.Length);
        PlayerDataNode node;
        for (int i = 0; i < this.otherNodes.Count; i++)
        {
            node = this.otherNodes[i];
            switch (node.physicsState.GetThrustFace())
            {
                case CubeFace.Up:
                case CubeFace.Down:
                {
                    int[] array2 = this.faceCounts;
                    array2[0]++;
                    array2[1]++;
                    continue;
                }
                case CubeFace.Front:
                case CubeFace.Back:
                {
                    int[] array3 = this.faceCounts;
                    array3[2]++;
                    array3[3]++;
                    continue;
                }
                case CubeFace.Right:
                case CubeFace.Left:
                {
                    int[] array4 = this.faceCounts;
                    array4[4]++;
                    array4[5]++;
                    continue;
                }
            }
        }

        for (int j = 0; j < this.otherNodes.Count; j++)
        {
            node = this.otherNodes[j];
            node.visuals.SetDownLinks(this.faceCounts[1]);
            node.visuals.SetUpLinks(this.faceCounts[0]);
        }
    }

    private Svelto.ECS.IEngineNodeDB GetNodesDB()
    {
        return this.nodesDb;
    }

    /// <summary>
    /// Assigned from outside; OnPartDisabledChanged reads it through GetNodesDB, so it must be set
    /// before any part change is notified.
    /// </summary>
    public Svelto.ECS.IEngineNodeDB nodesDB
    {
        set
        {
            this.nodesDb = value;
        }
    }

    /// <summary>
    /// Counts stored at the last recount of each list; Tick compares them with the current counts
    /// to decide whether to recount.
    /// </summary>
    private int verticalCount;

    private int otherCount;

    private Svelto.DataStructures.FasterList<PlayerDataNode> verticalNodes = new Svelto.DataStructures.FasterList<PlayerDataNode>();

    private Svelto.DataStructures.FasterList<PlayerDataNode> otherNodes = new Svelto.DataStructures.FasterList<PlayerDataNode>();

    /// <summary>
    /// Both arrays have one slot per face, as many as CubeFaceExtensions2.FaceCount returns.
    /// </summary>
    private int[] verticalFaceCounts = new int[CubeFaceExtensions2.FaceCount()];

    private int[] faceCounts = new int[CubeFaceExtensions2.FaceCount()];

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.ECS.IEngineNodeDB nodesDb;
}
