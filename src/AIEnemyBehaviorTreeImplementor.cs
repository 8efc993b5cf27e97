using BehaviorDesigner.Runtime;
using Simulation.SinglePlayer;
using Simulation.SinglePlayer.Visibility;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// The behaviour tree of an AI bot and what it knows of the others: its friends and foes, which
/// foes it sees, and the human player it targets.
/// </summary>
public sealed class AIEnemyBehaviorTreeImplementor : MonoBehaviour, IEnemyBehaviorTreeComponent
{
	readonly FasterList<AIAgentDataComponentsNode> _aiFriends = new FasterList<AIAgentDataComponentsNode>();
	readonly FasterList<AIAgentDataComponentsNode> _aiFoes = new FasterList<AIAgentDataComponentsNode>();
	readonly FasterList<BotVisibilityInfo> _aiFoesVisibilityStates = new FasterList<BotVisibilityInfo>();
	readonly FasterList<AIAgentDataComponentsNode> _visibleTargets = new FasterList<AIAgentDataComponentsNode>();
	BehaviorTree _behaviorTree;

	public FasterList<AIAgentDataComponentsNode> aiFriends
	{
		get { return _aiFriends; }
	}

	public FasterList<AIAgentDataComponentsNode> aiFoes
	{
		get { return _aiFoes; }
	}

	public BehaviorTree aiAgentBehaviorTree
	{
		get { return _behaviorTree; }
	}

	public IPlayerTargetGameObjectComponent humanPlayerTargetComponent { get; set; }

	public FasterList<BotVisibilityInfo> aiFoesVisibilityStates
	{
		get { return _aiFoesVisibilityStates; }
	}

	public FasterList<AIAgentDataComponentsNode> visibleTargets
	{
		get { return _visibleTargets; }
	}

	public bool isHumanPlayerVisible { get; set; }

	public int nextAgentToUpdateVisibility { get; set; }

	/// <summary>
	/// Takes the behaviour tree on this object, adding one when there is none.
	/// </summary>
	public void LoadData()
	{
		_behaviorTree = GetComponent<BehaviorTree>();
		if (_behaviorTree == null)
			_behaviorTree = gameObject.AddComponent<BehaviorTree>();
	}

	/// <summary>
	/// Hands the tree the bot's start node, body, input, weapon raycast and the transform it looks
	/// from.
	/// </summary>
	public void SetBehaviorGlobalVariables(PathNode startNode, AIGameObjectMovementData movementData, AIInputWrapper inputWrapper, AIWeaponRaycast weaponRaycast, Transform cameraTransform)
	{
		_behaviorTree.SetVariableValue("StartNode", startNode);
		_behaviorTree.SetVariableValue("MovementData", movementData);
		_behaviorTree.SetVariableValue("InputWrapper", inputWrapper);
		_behaviorTree.SetVariableValue("WeaponRaycast", weaponRaycast);
		_behaviorTree.SetVariableValue("CameraTransform", cameraTransform);
	}
}
