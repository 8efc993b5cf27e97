using Svelto.DataStructures;

/// <summary>
/// The node of one cube in the graph of a machine's connected cubes. Each node knows its neighbours
/// and, in the tree that holds the machine to its core, its parent and its children; its height is
/// how many steps it is from the core, found again from its parent whenever its parent changes.
/// The flags mark nodes during the searches through the graph.
/// </summary>
internal sealed class CubeGroup
{
	private readonly FasterList<CubeGroup> _neighbours = new FasterList<CubeGroup>();
	private readonly FasterList<CubeGroup> _children = new FasterList<CubeGroup>();
	private readonly FasterList<ConnectionPoint> _connectionPoints = new FasterList<ConnectionPoint>();
	private CubeGroup _parent;
	private CubeEntity _cube;
	private int _height;
	private bool _heightDirty = true;

	public bool IsPartOfMachine = true;
	public bool isVisited;
	public bool isUsed;
	public bool isRemoved;
	/// <summary>
	/// Marks the node as queued while capacity flows through the graph.
	/// </summary>
	public bool ios;

	public void AddCube(CubeEntity cube)
	{
		_cube = cube;
	}

	public CubeEntity iow()
	{
		return _cube;
	}

	/// <summary>
	/// Joins the other node as a neighbour of this one only; call it on both to join them both ways.
	/// </summary>
	public void ipe(CubeGroup other)
	{
		if (!_neighbours.Contains(other))
		{
			_neighbours.Add(other);
		}
	}

	/// <summary>
	/// Joins the other node as a neighbour through a connection point of this node's cube.
	/// </summary>
	public void ipc(CubeGroup other, ConnectionPoint point)
	{
		ipe(other);
		_connectionPoints.Add(point);
	}

	public FasterList<CubeGroup> neighbours()
	{
		return _neighbours;
	}

	public CubeGroup parent()
	{
		return _parent;
	}

	public FasterList<CubeGroup> children()
	{
		return _children;
	}

	/// <summary>
	/// Hangs this node under the parent; null makes it a root. Its height, and its subtree's, is
	/// found again when it is next read.
	/// </summary>
	public void setParentNode(CubeGroup parent)
	{
		if (_parent == parent)
		{
			return;
		}
		if (_parent != null)
		{
			_parent._children.Remove(this);
		}
		_parent = parent;
		if (parent != null)
		{
			parent._children.Add(this);
		}
		_heightDirty = true;
	}

	/// <summary>
	/// Takes the node out of the tree: it leaves its parent, and its children become roots.
	/// </summary>
	public void ipf()
	{
		setParentNode(null);
		for (int i = _children.Count - 1; i >= 0; i--)
		{
			_children[i].setParentNode(null);
		}
	}

	/// <summary>
	/// A root is the core, at height 0; every other node is one step above its parent.
	/// </summary>
	public int height()
	{
		if (_heightDirty)
		{
			UnsetHeightDirty();
		}
		return _height;
	}

	public void UnsetHeightDirty()
	{
		_height = _parent == null ? 0 : _parent.height() + 1;
		_heightDirty = false;
	}
}
