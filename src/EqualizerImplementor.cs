using UnityEngine;

/// <summary>
/// The equalizer crystal's part of its entity: which machine and player it counts as, its team,
/// its body, root and cube grid; and, from its prefab, the crystal's renderer and the names of its
/// shader's health and crack values, its light rays, its loop sound, its animator.
/// </summary>
internal sealed class EqualizerImplementor : MonoBehaviour, IPlayerMachineInfo, IRigidbodyPositions, IMachineMapHolder, ICrystalAnimatorHolder, CrosshairComponent, IGodRayHolder, TrackingComponent, SensorComponent, TeamComponent
{
	public int machineId { get; set; }

	public int playerId { get; set; }

	public int team;

	public Rigidbody rb { get; set; }

	public GameObject root;

	public IVoxelGrid machineMap { get; set; }

	public Renderer crystal;
	public string healthProperty;
	public string crackProperty;
	public GameObject[] rays;
	public string loopAudio;
	public string loopParameter;

	int IPlayerMachineInfo.Team { get { return team; } set { team = value; } }

	public bool onMyTeam { get; set; }

	public Vector3 activePosition { get; set; }

	public Vector3 inactivePosition { get; set; }

	public Animator animator { get { return GetComponent<Animator>(); } }

	public Material material { get { return crystal.material; } }

	public int healthPropertyId { get { return Shader.PropertyToID(healthProperty); } }

	public int crackPropertyId { get { return Shader.PropertyToID(crackProperty); } }

	public GameObject[] godRays { get { return rays; } }

	public string loopAudioEvent { get { return loopAudio; } }

	public string loopAudioParameter { get { return loopParameter; } }

	GameObject SensorComponent.Root { get { return root; } set { root = value; } }

	public TeamId ownerTeam { get; set; }
}
