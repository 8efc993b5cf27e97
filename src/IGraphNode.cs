using System;

/// <summary>
/// Gives each neighbour of a node in turn to a callback.
/// </summary>
public interface IGraphNode<T>
{
	void VisitNeighbours(Action<T> onVisit);
}
