using UnityEngine;

/// <summary>
/// The local player's machine as the AI bots see it: its rigidbody, ids and the radius of its
/// footprint.
/// </summary>
internal sealed class PlayerTargetGameObjectComponent : IPlayerTargetGameObjectComponent
{
	readonly Rigidbody _rigidBody;
	readonly int _playerId;
	readonly int _teamId;
	readonly int _machineId;
	readonly float _horizontalRadius;

	public PlayerTargetGameObjectComponent(Rigidbody rigidBody, int playerId, int teamId, int machineId, float horizontalRadius)
	{
		_rigidBody = rigidBody;
		_playerId = playerId;
		_teamId = teamId;
		_machineId = machineId;
		_horizontalRadius = horizontalRadius;
	}

	public Rigidbody rigidBody
	{
		get { return _rigidBody; }
	}

	public int playerId
	{
		get { return _playerId; }
	}

	public int teamId
	{
		get { return _teamId; }
	}

	public int machineId
	{
		get { return _machineId; }
	}

	public float horizontalRadius
	{
		get { return _horizontalRadius; }
	}
}
