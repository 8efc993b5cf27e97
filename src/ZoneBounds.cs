/*
 * Builds a single graph node from an array of ShipBoundsData by merging the botBoundaries of
 * qualifying parts into one Bounds. The volume of that Bounds becomes the node's weight. A new
 * node is marked, inactive and has an empty edge list. IsReversed becomes true if any part sets
 * useEaster or if no part qualifies. Start and end nodes are null, Attach and Detach throw, and
 * GetArea, GetEdges, SetMarked and GetPartner simply forward to other members.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class ZoneBounds : HitboxOwner
{
	private bool _active;

	private List<RoadLink> _entries;

	private bool _root;

	private bool _terminal;

	private float _volume;

	private RoadSegment _owner;

	private Bounds _bounds;

	private bool _hasBounds;

	public ZoneBounds(ShipBoundsData[] parts)
	{
		SetRoot(true);
		SetActive(false);
		SetTerminal(false);
		SetEntries(new List<RoadLink>());
		for (int i = 0; i < parts.Length; i++)
		{
			ShipBoundsData data = parts[i];
			if (data.useEaster)
			{
				SetTerminal(true);
			}
			// A part contributes bounds only when ignoreOtherRequests, endOfMatchAllowed and
			// displayResults are all false. The first such part sets the bounds, and each later
			// one grows them with Encapsulate.
			if (!data.ignoreOtherRequests && !data.endOfMatchAllowed && !data.displayResults)
			{
				if (!_hasBounds)
				{
					_hasBounds = true;
					_bounds = new Bounds(data.botBoundaries.center, data.botBoundaries.size);
				}
				else
				{
					_bounds.Encapsulate(data.botBoundaries);
				}
			}
		}
		if (!_hasBounds)
		{
			SetTerminal(true);
		}
		// With no qualifying part, _bounds keeps its default zero size, so the weight is 0. For
		// example, 2x2x2 boxes centred at the origin and at (4,0,0) merge to a 6x2x2 box, giving a
		// weight of 24.
		Vector3 size = _bounds.size;
		SetVolume(size.x * size.y * size.z);
	}

	public void SetActive(bool active)
	{
		_active = active;
	}

	public bool IsActive()
	{
		return _active;
	}

	public Bounds Bounds()
	{
		return _bounds;
	}

	public List<RoadLink> Entries()
	{
		return _entries;
	}

	private void SetEntries(List<RoadLink> entries)
	{
		_entries = entries;
	}

	public double GetLength()
	{
		// Every node reports the same constant length of 1.0.
		return 1.0;
	}

	public void SetRoot(bool root)
	{
		_root = root;
	}

	public bool IsMarked()
	{
		return _root;
	}

	public bool IsWarpPath()
	{
		return true;
	}

	private void SetTerminal(bool terminal)
	{
		_terminal = terminal;
	}

	public bool IsReversed()
	{
		return _terminal;
	}

	public HitboxOwner GetStartNode()
	{
		return null;
	}

	public float GetWeight()
	{
		return _volume;
	}

	private void SetVolume(float volume)
	{
		_volume = volume;
	}

	public RoadSegment Owner()
	{
		return _owner;
	}

	public RoadSegment GetPartner() { return Owner(); }

	public Bounds GetArea() { return Bounds(); }

	public List<RoadLink> GetEdges() { return Entries(); }

	public void SetMarked(bool root) { SetRoot(root); }

	public void SetPartner(RoadSegment owner)
	{
		_owner = owner;
	}

	public HitboxOwner GetEndNode()
	{
		return null;
	}

	public void ClearEdges()
	{
		// Sets the edge list to null rather than emptying it, so Entries and GetEdges return null
		// afterwards.
		SetEntries(null);
	}

	public void Refresh()
	{
	}

	public RoadSegment Attach(HitboxOwner other)
	{
		// Linking through Attach or Detach is not supported; both always throw.
		throw new Exception(StringLookup.Lookup(1458816965));
	}

	public void Detach(HitboxOwner other)
	{
		throw new Exception(StringLookup.Lookup(1458816965));
	}

	public void AddEntry(RoadLink entry)
	{
		// Appends to the list created in the constructor. Duplicates are not checked.
		Entries().Add(entry);
	}
}
