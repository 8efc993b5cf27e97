/*
 * Builds a graph of zones joined by links. AddEdge creates each zone once from its bounds, grows a
 * shared collision area to enclose it, and registers one link per unordered pair of ids. Build
 * drains the pending links in key order into segments and keeps segments with no edges as roots.
 * It returns a ColliderBoundsBuilder with the single root, or null when there are zero roots or
 * several. Build sets the link map to null, so every edge must be added before it.
 */
using System;
using System.Collections.Generic;

internal sealed class NavigationGraphBuilder
{
	private LeftLeaningKeyedRedBlackTree<RoadLink> _pendingLinks;

	private Dictionary<int, ZoneBounds> _zones;

	private CollisionArea _area;

	private Dictionary<long, RoadLink> _links;

	private BoxColliderPool _colliderPool;

	public NavigationGraphBuilder(BoxColliderPool colliderPool)
	{
		_pendingLinks = new LeftLeaningKeyedRedBlackTree<RoadLink>();
		_zones = new Dictionary<int, ZoneBounds>();
		_links = new Dictionary<long, RoadLink>();
		_colliderPool = colliderPool;
		_area = new CollisionArea();
	}

	/// <summary>
	/// Puts the larger id in the high 32 bits so that both directions share a key; for example,
	/// (3,7) and (7,3) both give 7&lt;&lt;32 | 3.
	/// </summary>
	private long MakeKey(int first, int second)
	{
		long high = first;
		long low = second;
		if (first < second)
		{
			high = second;
			low = first;
		}
		return high << 32 | low;
	}

	public void AddEdge(int fromId, ShipBoundsData[] fromBounds, int toId, ShipBoundsData[] toBounds)
	{
		long key = MakeKey(fromId, toId);
		// A pair already linked, in either direction, is ignored.
		if (!_links.ContainsKey(key))
		{
			ZoneBounds fromZone;
			if (!_zones.TryGetValue(fromId, out fromZone))
			{
				fromZone = new ZoneBounds(fromBounds);
				_area.bounds.Encapsulate(fromZone.Bounds());
				_zones[fromId] = fromZone;
			}
			ZoneBounds toZone;
			if (!_zones.TryGetValue(toId, out toZone))
			{
				toZone = new ZoneBounds(toBounds);
				_area.bounds.Encapsulate(toZone.Bounds());
				_zones[toId] = toZone;
			}
			RoadLink link = new RoadLink(fromZone, toZone, _area);
			_links[key] = link;
			_pendingLinks.Add(link);
			fromZone.AddEntry(link);
			toZone.AddEntry(link);
		}
	}

	private void MergeSegments(List<HitboxOwner> roots)
	{
		_links = null;
		while (_pendingLinks.Count > 0)
		{
			// Takes the link with the smallest key; while the segment is built, it may add or
			// remove pending links through the two callbacks.
			RoadLink link = _pendingLinks.MinimumKey;
			_pendingLinks.Remove(link);
			RoadSegment segment = new RoadSegment(link, delegate(RoadLink added)
			{
				_pendingLinks.Add(added);
			}, delegate(RoadLink removed)
			{
				// Throws if the segment removes a link that is no longer pending.
				if (!_pendingLinks.Remove(removed))
				{
					throw new Exception(StringLookup.Lookup(1458821452));
				}
			});
			if (segment.GetEdges().Count == 0)
			{
				roots.Add(segment);
			}
		}
	}

	public ColliderBoundsBuilder Build()
	{
		List<HitboxOwner> roots = new List<HitboxOwner>();
		MergeSegments(roots);
		HitboxOwner root;
		if (roots.Count == 1)
		{
			root = roots[0];
		}
		else
		{
			root = null;
		}
		return new ColliderBoundsBuilder(root, _zones, _colliderPool);
	}
}
