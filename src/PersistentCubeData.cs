using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// What a type of cube is, whichever robot it is placed on: its type and category, the cube it
/// is a copy of (0 for none), its faces (those a cube can be placed on, those that hide a
/// neighbour's face, those it attacks from) and where cubes attach to it, its item, and the stats
/// that the item definitions give it.
/// </summary>
public class PersistentCubeData
{
	public CubeTypeID cubeType;

	public CubeCategory category;

	public uint cloneOfCube;

	internal CubeFaces selectableFaces;

	internal CubeOccludingFaces occludingFaces;

	internal List<ConnectionPoint> connectionPoints = new List<ConnectionPoint>();

	/// <summary>
	/// The faces the cube attacks from, one flag a face in the order up, down, left, right, back,
	/// front.
	/// </summary>
	internal NotificationSettings atks;

	public ItemDescriptor itemDescriptor;

	public ItemType itemType;

	public bool isIndestructible;

	public SpecialCubesKind specialCubeKind;

	public string descriptionStrKey;

	public int health;

	public float healthBoost;

	public uint cpuRating;

	public BuildVisibility buildModeVisibility;

	public bool greyOutInTutorial;

	public bool protoniumCube;

	/// <summary>
	/// Set when the cube's sprite name is a string table key rather than the sprite itself.
	/// </summary>
	public bool localiseSprite;

	/// <summary>
	/// The cube's object is shared with another part rather than its own, so it is not reparented
	/// with the machine's body and stays shown when the cube is destroyed.
	/// </summary>
	public bool isGoReused;

	public ReadOnlyDictionary<string, object> displayStats;

	/// <summary>
	/// Copies every value of the source; the copy gets its own list of connection points.
	/// </summary>
	public void CloneFrom(PersistentCubeData source)
	{
		cubeType = source.cubeType;
		category = source.category;
		cloneOfCube = source.cloneOfCube;
		selectableFaces = source.selectableFaces;
		occludingFaces = source.occludingFaces;
		connectionPoints = new List<ConnectionPoint>(source.connectionPoints);
		atks = source.atks;
		itemDescriptor = source.itemDescriptor;
		itemType = source.itemType;
		isIndestructible = source.isIndestructible;
		specialCubeKind = source.specialCubeKind;
		descriptionStrKey = source.descriptionStrKey;
		health = source.health;
		healthBoost = source.healthBoost;
		cpuRating = source.cpuRating;
		buildModeVisibility = source.buildModeVisibility;
		greyOutInTutorial = source.greyOutInTutorial;
		protoniumCube = source.protoniumCube;
		isGoReused = source.isGoReused;
		displayStats = source.displayStats;
	}

	/// <summary>
	/// A cube whose data gives no faces can be placed on, and hides, every face.
	/// </summary>
	public void InitConnections()
	{
		if (selectableFaces == null)
		{
			selectableFaces = new CubeFaces(true, true, true, true, true, true);
		}
		if (occludingFaces == null)
		{
			occludingFaces = new CubeOccludingFaces(true, true, true, true, true, true);
		}
	}

	/// <summary>
	/// One connection point at the cube's centre for each face that a cube can be placed on,
	/// pointing out of that face.
	/// </summary>
	public void InitAttachablePoints()
	{
		connectionPoints.Clear();
		AddConnectionPoint(selectableFaces.up, Vector3.up);
		AddConnectionPoint(selectableFaces.down, Vector3.down);
		AddConnectionPoint(selectableFaces.left, Vector3.left);
		AddConnectionPoint(selectableFaces.right, Vector3.right);
		AddConnectionPoint(selectableFaces.back, Vector3.back);
		AddConnectionPoint(selectableFaces.front, Vector3.forward);
	}

	private void AddConnectionPoint(bool selectable, Vector3 direction)
	{
		if (selectable)
		{
			ConnectionPoint point = new ConnectionPoint();
			point.offset = Vector3.zero;
			point.direction = direction;
			connectionPoints.Add(point);
		}
	}

	// Whether the cube's look is drawn in a batch with others' instead of by its own renderers.
	public bool isBatchable;
}
