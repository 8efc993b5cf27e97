using Simulation.SinglePlayer.Rewards;
using Simulation.SinglePlayer.Shooting;
using Svelto.ECS;

namespace Simulation.SinglePlayer
{
    /// <summary>
    /// The components of one AI bot that the single-player engines work on: its ids, behaviour
    /// tree, movement, input, weapon, stun state, score and bonus trackers.
    /// </summary>
    public sealed class AIAgentDataComponentsNode : NodeWithID
    {
        public IAIBotIdDataComponent aiBotIdData;
        public IEnemyBehaviorTreeComponent agentBehaviorTreeComponent;
        public AIGameObjectMovementData aiMovementData;
        public IAIInputWrapper aiInputWrapper;
        public IAIEquippedWeaponComponent aiEquippedWeaponComponent;
        public IMachineStunComponent machineStunComponent;
        public IAIScoreComponent aiScoreComponent;
        public IAssistBonusComponent assistBonusComponent;
        public IAutoRegenHealDataComponent autoRegenHealDataComponent;
        public IDestroyedCubesBonusComponent destroyedCubesBonusComponent;
        public IHealedCubesBonusComponent healedCubesBonusComponent;
        public IHealingAssistBonusComponent healingAssistBonusComponent;
        public IProtectTeamMateBonusComponent protectTeamMateBonusComponent;
    }
}
