/*
 * Declares the data an AI-driven robot reads and writes. Two input wrappers hold axis values, and
 * the fuller one adds a pulse flag and a fire amount. A behaviour-tree component keeps friend and
 * foe lists, visibility state and a settable target. Two small read-only components expose mastery
 * level and the physical and identity data of the targeted player.
 */
using BehaviorDesigner.Runtime;
using Simulation.SinglePlayer;
using Simulation.SinglePlayer.Visibility;
using Svelto.DataStructures;
using UnityEngine;

public interface IAIInputMovementWrapper
{
	float horizontalAxis { get; set; }
	float forwardAxis { get; set; }
}

/// <summary>
/// This repeats the two movement axes instead of inheriting IAIInputMovementWrapper, so an
/// implementation of one is not usable as the other.
/// </summary>
public interface IAIInputWrapper
{
	float horizontalAxis { get; set; }
	float forwardAxis { get; set; }
	bool pulseAR { get; set; }
	float fire1 { get; set; }
}

public interface IEnemyBehaviorTreeComponent
{
	FasterList<AIAgentDataComponentsNode> aiFriends { get; }
	FasterList<AIAgentDataComponentsNode> aiFoes { get; }
	BehaviorTree aiAgentBehaviorTree { get; }
	IPlayerTargetGameObjectComponent humanPlayerTargetComponent { get; set; }
	FasterList<BotVisibilityInfo> aiFoesVisibilityStates { get; }
	FasterList<AIAgentDataComponentsNode> visibleTargets { get; }
	bool isHumanPlayerVisible { get; set; }
	int nextAgentToUpdateVisibility { get; set; }
}

public interface IPlayerRobotMasteryComponent
{
	int masteryLevel { get; }
}

public interface IPlayerTargetGameObjectComponent
{
	Rigidbody rigidBody { get; }
	int playerId { get; }
	int teamId { get; }
	int machineId { get; }
	float horizontalRadius { get; }
}
