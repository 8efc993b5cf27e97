using UnityEngine;

/// <summary>
/// What the single-player behaviour tree knows of an AI bot's body: who it is, its rigidbody and
/// footprint, how fast it may move and turn, and the transform it looks from.
/// </summary>
public sealed class AIGameObjectMovementData
{
	int _playerId;
	string _playerName;
	int _teamId;
	Rigidbody _rigidbody;
	float _horizontalRadius;
	float _speedMultiplier;
	float _turnMultiplier;
	Vector3[] _bounds;
	GameObject _gameObject;
	AITargetInfo _targetInfo;
	Transform _targetTransform;

	public int playeId
	{
		get { return _playerId; }
	}

	public Vector3 position
	{
		get { return _rigidbody.position; }
	}

	public float horizontalRadius
	{
		get { return _horizontalRadius; }
	}

	/// <summary>
	/// The bot sees from this transform.
	/// </summary>
	public Transform cameraPivotTransform
	{
		get { return _targetTransform; }
	}

	public void SetPlayerId(int playerId)
	{
		_playerId = playerId;
	}

	public void SetPlayerName(string playerName)
	{
		_playerName = playerName;
	}

	public void SetTeamId(int teamId)
	{
		_teamId = teamId;
	}

	public void SetRigidbody(Rigidbody rigidbody)
	{
		_rigidbody = rigidbody;
	}

	public void SetHorizontalRadius(float radius)
	{
		_horizontalRadius = radius;
	}

	public void SetSpeedMultiplier(float multiplier)
	{
		_speedMultiplier = multiplier;
	}

	public void SetTurnMultiplier(float multiplier)
	{
		_turnMultiplier = multiplier;
	}

	public void SetBounds(Vector3[] bounds)
	{
		_bounds = bounds;
	}

	public void SetGameObject(GameObject gameObject)
	{
		_gameObject = gameObject;
	}

	public void SetTargetInfo(AITargetInfo targetInfo)
	{
		_targetInfo = targetInfo;
	}

	public void SetTargetTransform(Transform targetTransform)
	{
		_targetTransform = targetTransform;
	}
}
