/*
 * Splits the cube groups around a given set of parts into batches, filling a shared result list
 * with cubes and a ranges list with triples of start offset, cube count and summed CPU rating.
 * ResolveOrder marks the given groups as used so no search enters them, then searches outward from
 * each of their neighbours. If some given group has no parent, it runs a plain breadth-first
 * flood; otherwise it runs a search that tries to reattach each region to a grounded parent chain
 * and collects the region only if no anchor is found. Groups carry isVisited and isUsed flags plus
 * parent links: isVisited is reset after every search, while isUsed stays set. Search frames are
 * pooled and returned after each neighbour's search.
 */
using System.Collections.Generic;
using Svelto.DataStructures;

sealed class DependencyResolver
{
	/// <summary>
	/// Returns _findShapesResult itself, which the next call to either ResolveOrder clears, so
	/// callers must use it before calling again. isMachineInvalid is only ever set to true here, so
	/// the caller sets its starting value. rangesOutput is appended to, not cleared.
	/// </summary>
	public FasterList<CubeEntity> ResolveOrder(FasterList<CubeEntity> allParts, FasterList<uint> rangesOutput, ref bool isMachineInvalid)
	{
		this._findShapesResult.FastClear();
		FasterList<CubeGroup> shapes = this.GetShapes(allParts, ref isMachineInvalid);
		// Any parentless group switches to the flood-fill path, which collects every reachable
		// unused region without checking height or parents.
		if (isMachineInvalid)
		{
			for (int i = shapes.Count - 1; i >= 0; i--)
			{
				this.BreadthFirstFindConnectedPartsWithRanges(shapes[i], rangesOutput);
			}
		}
		else
		{
			for (int j = shapes.Count - 1; j >= 0; j--)
			{
				this.FindGroundedPartsWithRanges(shapes[j], rangesOutput);
			}
		}
		return this._findShapesResult;
	}

	/// <summary>
	/// For each unused neighbour of the group, floods its connected unused region and appends the
	/// region's cubes to the result. It marks those groups used so later neighbours skip them, and
	/// records one range triple per non-empty region.
	/// </summary>
	void BreadthFirstFindConnectedPartsWithRanges(CubeGroup first, FasterList<uint> rangesOutput)
	{
		FasterList<CubeGroup> neighbours = first.neighbours();
		for (int i = neighbours.Count - 1; i >= 0; i--)
		{
			if (!neighbours[i].isUsed)
			{
				this._shapeNodes.FastClear();
				this.BreadthFirstFindConnectedParts(neighbours[i]);
				uint num = 0u;
				for (int j = 0; j < this._shapeNodes.Count; j++)
				{
					CubeEntity cube = this._shapeNodes[j].iow();
					this._findShapesResult.Add(cube);
					this._shapeNodes[j].isUsed = true;
					num += cube.GetCubeData().cpuRating;
					// Clearing isVisited here keeps the flag false outside a search, which the
					// height search depends on.
					this._shapeNodes[j].isVisited = false;
				}
				if (this._shapeNodes.Count > 0)
				{
					// A new range starts where the previous triple ends: with a last triple of (0,
					// 4, 9) the next start is 0 + 4 = 4, and the first triple starts at 0. Reading
					// the last three entries assumes rangesOutput holds only whole triples.
					uint num2 = (uint)((rangesOutput.Count == 0) ? 0 : ((int)(rangesOutput[rangesOutput.Count - 3] + rangesOutput[rangesOutput.Count - 2])));
					rangesOutput.Add(num2);
					rangesOutput.Add((uint)this._shapeNodes.Count);
					rangesOutput.Add(num);
				}
			}
		}
	}

	/// <summary>
	/// Breadth-first search over unused groups that also rewrites parent links, so each reached
	/// group points to the group it was reached from and the starting group is left parentless.
	/// Reached groups are collected in _shapeNodes.
	/// </summary>
	void BreadthFirstFindConnectedParts(CubeGroup first)
	{
		first.setParentNode(null);
		first.isVisited = true;
		this._connectedShapeQueue.Enqueue(first);
		this._shapeNodes.Add(first);
		while (this._connectedShapeQueue.Count > 0)
		{
			CubeGroup group = this._connectedShapeQueue.Dequeue();
			FasterList<CubeGroup> neighbours = group.neighbours();
			for (int i = neighbours.Count - 1; i >= 0; i--)
			{
				CubeGroup neighbour = neighbours[i];
				if (!neighbour.isVisited && !neighbour.isUsed)
				{
					neighbour.isVisited = true;
					neighbour.setParentNode(group);
					this._connectedShapeQueue.Enqueue(neighbour);
					this._shapeNodes.Add(neighbour);
				}
			}
		}
	}

	/// <summary>
	/// Single-cube entry point: marks that cube's group used and runs the grounded search from its
	/// neighbours, returning the shared result list.
	/// </summary>
	public FasterList<CubeEntity> ResolveOrder(CubeEntity cube, FasterList<uint> rangesOutput)
	{
		this._findShapesResult.FastClear();
		CubeGroup group = cube.GetGroup();
		group.isUsed = true;
		this.FindGroundedPartsWithRanges(group, rangesOutput);
		return this._findShapesResult;
	}

	/// <summary>
	/// The starting group's height bounds the search, so candidate parents higher than that are
	/// rejected. Each neighbour gets its own search; if a search ends without an anchor, every
	/// group it visited is collected as one batch.
	/// </summary>
	void FindGroundedPartsWithRanges(CubeGroup first, FasterList<uint> rangesOutput)
	{
		this._calculateShortestPathMaxPathLength = first.height();
		FasterList<CubeGroup> neighbours = first.neighbours();
		for (int i = neighbours.Count - 1; i >= 0; i--)
		{
			this._shapeNodes.FastClear();
			// This flag becomes true as soon as a frame reaches a height-0 group or reattaches to
			// a valid parent, which stops the loop below.
			this.noParentDetected = false;
			this._calculateShortestPathQueue.Enqueue(this.TryPushTreeNodeToStack(neighbours[i], null));
			while (!this.noParentDetected && this._calculateShortestPathQueue.Count > 0)
			{
				DependencyResolver.ResolveFrame shouldCalcShortestPathNode = this._calculateShortestPathQueue.Dequeue();
				this.noParentDetected = this.noParentDetected || this.CalculateShortestPathNode(shouldCalcShortestPathNode);
			}
			if (this.noParentDetected)
			{
				// Leftover frames are dropped so the next neighbour's search starts from an empty
				// queue.
				this._calculateShortestPathQueue.Clear();
			}
			uint num = 0u;
			for (int j = 0; j < this._shapeNodes.Count; j++)
			{
				// When an anchor was found, the visited groups stay in place and are only
				// unmarked. Otherwise they are added to the result, marked used and have
				// isPossiblyFloating cleared.
				if (!this.noParentDetected)
				{
					CubeEntity cube = this._shapeNodes[j].iow();
					cube.isPossiblyFloating = false;
					this._findShapesResult.Add(cube);
					this._shapeNodes[j].isUsed = true;
					num += cube.GetCubeData().cpuRating;
				}
				this._shapeNodes[j].isVisited = false;
			}
			if (!this.noParentDetected && this._shapeNodes.Count > 0)
			{
				uint num2 = (uint)((rangesOutput.Count == 0) ? 0 : ((int)(rangesOutput[rangesOutput.Count - 3] + rangesOutput[rangesOutput.Count - 2])));
				rangesOutput.Add(num2);
				rangesOutput.Add((uint)this._shapeNodes.Count);
				rangesOutput.Add(num);
			}
			// All frames issued during this search go back to the pool, and none is referenced
			// after this point.
			this.ResetStack();
		}
	}

	/// <summary>
	/// Handles one frame and returns true when the search can stop. Already visited or used groups
	/// are skipped, and a height-0 group ends the search at once. Otherwise the group is marked and
	/// collected, and the lowest-height neighbour accepted by CanPushTreeNodeToStack becomes its
	/// parent. If none qualifies, its unvisited unused neighbours are queued with this frame as
	/// their parent.
	/// </summary>
	bool CalculateShortestPathNode(DependencyResolver.ResolveFrame shouldCalcShortestPathNode)
	{
		if (shouldCalcShortestPathNode.node.isVisited || shouldCalcShortestPathNode.node.isUsed)
		{
			return false;
		}
		if (shouldCalcShortestPathNode.node.height() == 0)
		{
			return true;
		}
		shouldCalcShortestPathNode.node.isVisited = true;
		this._shapeNodes.Add(shouldCalcShortestPathNode.node);
		this._calculateShortestPathNeighbourNodes.FastClear();
		this._calculateShortestPathNeighbourNodes.AddRange(shouldCalcShortestPathNode.node.neighbours());
		CubeGroup parentNode = null;
		int num = 2147483647;
		// Strict less-than keeps the first match in reverse order on ties: with neighbours at
		// heights 3, 2, 2 at indices 0 to 2, index 2 wins.
		for (int i = this._calculateShortestPathNeighbourNodes.Count - 1; i >= 0; i--)
		{
			CubeGroup neighbour = this._calculateShortestPathNeighbourNodes[i];
			if (this.CanPushTreeNodeToStack(neighbour) && neighbour.height() < num)
			{
				num = neighbour.height();
				parentNode = neighbour;
			}
		}
		if (parentNode != null)
		{
			this.PushShapeNodeToParentAtHeight(parentNode, shouldCalcShortestPathNode);
			return true;
		}
		this.PushTreeNodesToStack(this._calculateShortestPathNeighbourNodes, shouldCalcShortestPathNode);
		return false;
	}

	/// <summary>
	/// Reverses the frame chain so the searched path hangs from parentNode. With frames A (root) to
	/// B to C and C attaching to P, C's parent becomes P, B's becomes C and A's becomes B, giving
	/// A, B, C, P. Heights are then refreshed from each of those groups.
	/// </summary>
	void PushShapeNodeToParentAtHeight(CubeGroup parentNode, DependencyResolver.ResolveFrame shouldCalcShortestPathNode)
	{
		this._pushShapeNodeToParentAtHeightTempNodeList.FastClear();
		if (shouldCalcShortestPathNode != null)
		{
			shouldCalcShortestPathNode.node.setParentNode(parentNode);
			// Stops at a root frame, whose parent is null, or at a frame that names itself as
			// parent.
			for (; shouldCalcShortestPathNode.parent != null && shouldCalcShortestPathNode.parent != shouldCalcShortestPathNode; shouldCalcShortestPathNode = shouldCalcShortestPathNode.parent)
			{
				this._pushShapeNodeToParentAtHeightTempNodeList.Add(shouldCalcShortestPathNode.node);
				shouldCalcShortestPathNode.parent.node.setParentNode(shouldCalcShortestPathNode.node);
			}
			this._pushShapeNodeToParentAtHeightTempNodeList.Add(shouldCalcShortestPathNode.node);
		}
		for (int i = 0; i < this._pushShapeNodeToParentAtHeightTempNodeList.Count; i++)
		{
			this.PushShapeNodeToParentAtHeightRecursiveNode(this._pushShapeNodeToParentAtHeightTempNodeList[i]);
		}
	}

	/// <summary>
	/// Walks down from shapeNode, clearing the height-dirty state of each group. It descends only
	/// into children whose height is not exactly one more than their parent's. UnorderedRemoveAt(0)
	/// moves the last item to the front, so the visit order is not breadth first.
	/// </summary>
	void PushShapeNodeToParentAtHeightRecursiveNode(CubeGroup shapeNode)
	{
		this._pushShapeNodeToParentAtHeightTempNodes.FastClear();
		this._pushShapeNodeToParentAtHeightTempNodes.Add(shapeNode);
		while (this._pushShapeNodeToParentAtHeightTempNodes.Count > 0)
		{
			CubeGroup group = this._pushShapeNodeToParentAtHeightTempNodes[0];
			this._pushShapeNodeToParentAtHeightTempNodes.UnorderedRemoveAt(0);
			group.UnsetHeightDirty();
			FasterList<CubeGroup> children = group.children();
			for (int i = 0; i < children.Count; i++)
			{
				if (children[i].height() != group.height() + 1)
				{
					this._pushShapeNodeToParentAtHeightTempNodes.Add(children[i]);
				}
			}
		}
	}

	/// <summary>
	/// Queues a frame for each neighbour not yet visited or used, linking it back to parent so a
	/// later match can reverse the chain.
	/// </summary>
	void PushTreeNodesToStack(FasterList<CubeGroup> children, DependencyResolver.ResolveFrame parent)
	{
		for (int i = children.Count - 1; i >= 0; i--)
		{
			if (!children[i].isVisited && !children[i].isUsed)
			{
				this._calculateShortestPathQueue.Enqueue(this.TryPushTreeNodeToStack(children[i], parent));
			}
		}
	}

	/// <summary>
	/// Marks every given part's group used, so no search enters them, and flags the machine invalid
	/// if any group has no parent. Returns the reused _origNodes list.
	/// </summary>
	FasterList<CubeGroup> GetShapes(FasterList<CubeEntity> allParts, ref bool isMachineInvalid)
	{
		this._origNodes.FastClear();
		for (int i = allParts.Count - 1; i >= 0; i--)
		{
			CubeGroup group = allParts[i].GetGroup();
			if (group.parent() == null)
			{
				isMachineInvalid = true;
			}
			group.isUsed = true;
			this._origNodes.Add(group);
		}
		return this._origNodes;
	}

	/// <summary>
	/// Accepts a candidate parent only if its height does not exceed the start group's and neither
	/// it nor any group up its parent chain is visited or used. This way the new chain reaches a
	/// parentless group without passing through searched or given groups.
	/// </summary>
	bool CanPushTreeNodeToStack(CubeGroup node)
	{
		if (node.height() > this._calculateShortestPathMaxPathLength)
		{
			return false;
		}
		for (; node != null; node = node.parent())
		{
			if (node.isVisited || node.isUsed)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Takes a frame from the free pool or allocates one, and records it as in use so ResetStack
	/// can return it.
	/// </summary>
	DependencyResolver.ResolveFrame TryPushTreeNodeToStack(CubeGroup node, DependencyResolver.ResolveFrame stackParent)
	{
		if (this._calculateShortestPathStackDataStacks.Count > 0)
		{
			DependencyResolver.ResolveFrame frame = this._calculateShortestPathStackDataStacks.Pop();
			frame.Assign(node, stackParent);
			this._calculateShortestPathStackDataUsedStacks.Push(frame);
			return frame;
		}
		DependencyResolver.ResolveFrame newFrame = new DependencyResolver.ResolveFrame(node, stackParent);
		this._calculateShortestPathStackDataUsedStacks.Push(newFrame);
		return newFrame;
	}

	void ResetStack()
	{
		// Moves every in-use frame back to the free pool. The count is kept in a static field
		// shared by all instances.
		_calculateShortestPathQueueClearCount = this._calculateShortestPathStackDataUsedStacks.Count;
		for (int i = _calculateShortestPathQueueClearCount - 1; i >= 0; i--)
		{
			this._calculateShortestPathStackDataStacks.Push(this._calculateShortestPathStackDataUsedStacks.Pop());
		}
	}

	/// <summary>
	/// Height of the group the current search started from; bounds candidate parents.
	/// </summary>
	int _calculateShortestPathMaxPathLength;

	bool noParentDetected;

	static int _calculateShortestPathQueueClearCount;

	/// <summary>
	/// Groups visited by the current search or flood; cleared at the start of each one.
	/// </summary>
	FasterList<CubeGroup> _shapeNodes = new FasterList<CubeGroup>();

	FasterList<CubeEntity> _findShapesResult = new FasterList<CubeEntity>();

	Queue<DependencyResolver.ResolveFrame> _calculateShortestPathQueue = new Queue<DependencyResolver.ResolveFrame>();

	FasterList<CubeGroup> _pushShapeNodeToParentAtHeightTempNodes = new FasterList<CubeGroup>();

	Stack<DependencyResolver.ResolveFrame> _calculateShortestPathStackDataStacks = new Stack<DependencyResolver.ResolveFrame>();

	Stack<DependencyResolver.ResolveFrame> _calculateShortestPathStackDataUsedStacks = new Stack<DependencyResolver.ResolveFrame>();

	Queue<CubeGroup> _connectedShapeQueue = new Queue<CubeGroup>();

	FasterList<CubeGroup> _calculateShortestPathNeighbourNodes = new FasterList<CubeGroup>();

	FasterList<CubeGroup> _pushShapeNodeToParentAtHeightTempNodeList = new FasterList<CubeGroup>();

	FasterList<CubeGroup> _origNodes = new FasterList<CubeGroup>();

	sealed class ResolveFrame
	{
		public CubeGroup node;

		public DependencyResolver.ResolveFrame parent;

		public ResolveFrame(CubeGroup curNode, DependencyResolver.ResolveFrame stackParent)
		{
			this.Assign(curNode, stackParent);
		}

		public void Assign(CubeGroup curNode, DependencyResolver.ResolveFrame stackParent)
		{
			this.node = curNode;
			this.parent = stackParent;
		}
	}
}
