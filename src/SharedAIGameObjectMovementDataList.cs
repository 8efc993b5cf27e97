/*
 * Behavior Designer shared variable holding a FasterList of AI agent data nodes. The implicit
 * conversion lets a plain list be assigned where the shared variable is expected.
 */
using BehaviorDesigner.Runtime;
using Svelto.DataStructures;

[System.Serializable]
sealed class SharedAIGameObjectMovementDataList : SharedVariable<FasterList<Simulation.SinglePlayer.AIAgentDataComponentsNode>>
{
    public static implicit operator SharedAIGameObjectMovementDataList(FasterList<Simulation.SinglePlayer.AIAgentDataComponentsNode> value) { return new SharedAIGameObjectMovementDataList { Value = value }; }
}
