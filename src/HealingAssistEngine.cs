/*
 * Grants a healing assist bonus at most once for each pair of healer and healed agent. Every AI
 * agent keeps a map with one HealerRuntimeData for each other agent and one for the player. A heal
 * that brings an agent to full health sends a bonus request for that healer. Health deltas and
 * target registrations arrive through listeners that are added once dependencies are injected and
 * removed when the framework is destroyed.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Simulation.Hardware.Weapons;
using Simulation.SinglePlayer;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;

internal sealed class HealingAssistEngine : INodesEngine, IInitialize, IWaitForFrameworkDestruction, INodeEngine, IEngine {
    private PlayerTargetNode playerTargetNode;
    private Dictionary<int, AIAgentDataComponentsNode> agents = new Dictionary<int, AIAgentDataComponentsNode>();

    [Inject]
    public HealthTracker WeaponEvents { private get; set; }
    [Inject]
    public HitRegistrar PlayerEvents { private get; set; }
    [Inject]
    public INetworkCommandDispatcher NetworkService { private get; set; }

    void IInitialize.OnDependenciesInjected() {
        WeaponEvents.AddDeltaListener(OnHealthChanged);
        PlayerEvents.AddTargetRegistered(OnTargetRegistered);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        WeaponEvents.RemoveDeltaListener(OnHealthChanged);
        PlayerEvents.RemoveTargetRegistered(OnTargetRegistered);
    }

    Type[] INodesEngine.AcceptedNodes() {
        return new Type[2] {
            typeof(AIAgentDataComponentsNode),
            typeof(PlayerTargetNode)
        };
    }

    /// <summary>
    /// Keeps the maps complete in both directions, so the order in which nodes arrive does not
    /// matter. Example: with agent 5 and player 1 present, adding agent 7 gives 7 the keys 1 and 5
    /// and gives 5 the key 7. Dictionary.Add throws on a key that is already present, so the same
    /// agent or player ID cannot be added twice.
    /// </summary>
    public void Add(INode node) {
        if (node is AIAgentDataComponentsNode) {
            AIAgentDataComponentsNode agentNode = node as AIAgentDataComponentsNode;
            Dictionary<int, IHealerData> healedHealthMap = agentNode.healingAssistBonusComponent.healedHealthMap;
            if (playerTargetNode != null) {
                healedHealthMap.Add(playerTargetNode.playerTargetGameObjectComponent.playerId, new HealerRuntimeData());
            }

            foreach (KeyValuePair<int, AIAgentDataComponentsNode> item in agents) {
                healedHealthMap.Add(item.Key, new HealerRuntimeData());
                item.Value.healingAssistBonusComponent.healedHealthMap.Add(agentNode.aiBotIdData.playerId,
                    new HealerRuntimeData());
            }

            agents.Add(agentNode.aiBotIdData.playerId, agentNode);
        } else if (node is PlayerTargetNode) {
            playerTargetNode = node as PlayerTargetNode;
            foreach (KeyValuePair<int, AIAgentDataComponentsNode> item2 in agents) {
                item2.Value.healingAssistBonusComponent.healedHealthMap.Add(
                    playerTargetNode.playerTargetGameObjectComponent.playerId, new HealerRuntimeData());
            }
        }
    }

    public void Remove(INode node) {
        if (node is AIAgentDataComponentsNode) {
            AIAgentDataComponentsNode agentNode = node as AIAgentDataComponentsNode;
            agents.Remove(agentNode.aiBotIdData.playerId);
        }

        // Only PlayerTargetNode clears the player reference, and removed agents stay as keys
        // in other agents' maps.
        if (node is PlayerTargetNode) {
            playerTargetNode = null;
        }
    }

    /// <summary>
    /// When the registered ID belongs to an agent rather than the player, every entry in that
    /// agent's map is reset through ResetData.
    /// </summary>
    private void OnTargetRegistered(int playerId) {
        if (playerTargetNode.playerTargetGameObjectComponent.playerId != playerId) {
            foreach (KeyValuePair<int, IHealerData> item in agents[playerId].healingAssistBonusComponent.healedHealthMap) {
                item.Value.ResetData();
            }
        }
    }

    /// <summary>
    /// Counts only a positive heal of a different entity that is not the player. The bonus is sent
    /// when the healed agent's fraction from GetFraction is at least 1 and that healer's flag is
    /// still false. The flag is set before dispatch, so later heals skip it.
    /// </summary>
    private void OnHealthChanged(int healerId, int healedId, int amount, TargetType targetType) {
        if (amount > 0 && healerId != healedId && healedId != playerTargetNode.playerTargetGameObjectComponent.playerId) {
            Dictionary<int, IHealerData> healedHealthMap = agents[healedId].healingAssistBonusComponent.healedHealthMap;
            if (WeaponEvents.GetFraction(TargetType.Player, healedId) >= 1f && !healedHealthMap[healerId].assistBonusGiven) {
                healedHealthMap[healerId].assistBonusGiven = true;
                NetworkService.DispatchCommandOne(RCNetwork.Events.NetworkEvent.HeallingAssistBonusRequest,
                    new ByteValueMessage(healerId));
            }
        }
    }
}
