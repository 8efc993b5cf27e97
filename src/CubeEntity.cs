using UnityEngine;

/// <summary>
/// One cube of a machine: its type's persistent data, its node in the graph of the machine's
/// connected cubes, its cell and orientation in the machine's grid, its health and the damage, heals
/// and effects queued on it, its paint, its mass and bounds, and the object that shows it. Health
/// and the queued amounts are whole points; a cube with no health left is destroyed.
/// </summary>
internal sealed class CubeEntity
{
	private static int _nextInstanceId;

	private readonly PersistentCubeData _data;
	private readonly CubeGroup _group;
	private CubeInstance _view;

	public Byte3 gridPosition;
	public int orientation;
	public readonly int instanceId;

	public int currentHealth;
	public int MaxHealth;
	/// <summary>
	/// The factor that the last health buff multiplied the cube's health by.
	/// </summary>
	public float llk = 1f;

	public int pendingDamage;
	public int leftOverDmg;
	public int damageTaken;
	public int queuedHeal;
	public int lastHealAmount;
	public int respawnProgress;
	public int Emitting;
	/// <summary>
	/// How many times the cube's colour has been made invalid and not made valid again.
	/// </summary>
	public int llz;
	public bool isPossiblyFloating;

	public ColorSchemeData ColorScheme;
	public byte PaletteIndex;
	public ColorSchemeData lmd;
	public byte lme;
	public Color paintColor;
	public int lmf;

	public float mass;
	public float massScale = 1f;
	public Vector3 centerOffset;
	public float width;
	public float length;
	public ShipBoundsData[] boundsData = new ShipBoundsData[0];

	public CubeEntity(CubeGroup group, PersistentCubeData data, Byte3 gridPosition, int orientation)
	{
		_group = group;
		_data = data;
		this.gridPosition = gridPosition;
		this.orientation = orientation;
		instanceId = ++_nextInstanceId;
	}

	public CubeEntity(CubeInstance view, CubeGroup group, PersistentCubeData data, Byte3 gridPosition, int orientation)
		: this(group, data, gridPosition, orientation)
	{
		_view = view;
	}

	public PersistentCubeData GetCubeData()
	{
		return _data;
	}

	public CubeGroup GetGroup()
	{
		return _group;
	}

	public CubeInstance GetView()
	{
		return _view;
	}

	public void lmo(CubeInstance view)
	{
		_view = view;
	}

	public int GetMaxHealth()
	{
		return MaxHealth;
	}

	public bool IsDestroyed()
	{
		return currentHealth <= 0;
	}
}
