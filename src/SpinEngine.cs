/*
 * Drives spin-up and spin-down for groups of spinning weapons. It feeds the highest local spin
 * level to the crosshair and drains engine charge while local weapons fire. Weapons are grouped
 * under a key packed from machine id and item descriptor, and each group shares one SpinState
 * reached through the chaingun meta node with that key. Shots and spawns start spin, part enable
 * changes adjust the group's enabled count, and a per-frame routine advances the state. The
 * routine starts when the first group appears and stops when the last one is removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.Tasks;
using UnityEngine;

internal sealed class SpinEngine : INodesEngine, IQueryableNodeEngine, Svelto.Context.IWaitForFrameworkDestruction, 
        Svelto.ECS.Internal.INodeEngine, Svelto.ECS.IEngine
{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IEngineNodeDB engineNodesDB;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CrosshairContext indicator;

        /// <summary>
        /// Holds the spin nodes for each group key. A key exists only while its list is non-empty,
        /// and starting and stopping the tick routine depends on that.
        /// </summary>
        private Dictionary<int, FasterList<WeaponSpinNode>> spinGroups;

        private InnerChannelObserver spawnObserver;

        /// <summary>
        /// Holds the last engine node added. DrainPower dereferences it, so local firing needs an
        /// engine node present.
        /// </summary>
        private EngineNode2 powerNode;

        private ITaskRoutine spinRoutine;

        public SpinEngine(InnerChannelObserver observer)
        {
            spawnObserver = observer;
            spawnObserver.AddAction(new ObserverAction<SpawnPoint>(OnSpawnPoint));
            spinGroups = new Dictionary<int, FasterList<WeaponSpinNode>>();
            spinRoutine = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumeratorProvider(SpinTick);
        }

        public IEngineNodeDB nodesDB
        {
            set => engineNodesDB = value;
        }

        private IEngineNodeDB GetNodesDB()
        {
            return engineNodesDB;
        }

        [InjectAttribute]
        internal CrosshairContext Indicator
        {
            private get => indicator;
            set => indicator = value;
        }

        public void OnFrameworkDestroyed()
        {
            // Relies on delegate equality: a new delegate on the same method and instance equals
            // the one added in the constructor.
            spawnObserver.RemoveAction(new ObserverAction<SpawnPoint>(OnSpawnPoint));
        }

        public Type[] AcceptedNodes()
        {
            return new Type[]
            {
                typeof(WeaponSpinNode), typeof(EngineNode2)
            };
        }

        public void Add(INode node)
        {
            if (node is WeaponSpinNode spinNode)
            {
                AddSpinNode(spinNode);
            }
            else if (node is EngineNode2 engineNode)
            {
                // Only one engine node is kept. A later Add replaces it, and any engine removal
                // clears it.
                powerNode = engineNode;
            }
        }

        public void Remove(INode node)
        {
            if (node is WeaponSpinNode spinNode)
            {
                RemoveSpinNode(spinNode);
            }
            else if (node is EngineNode2)
            {
                powerNode = null;
            }
        }

        private IEnumerator SpinTick()
        {
            while (true)
            {
                float frameDelta = Time.deltaTime;
                // Goes through one chaingun meta node per group, so each shared SpinState advances
                // once per frame however many weapons the group has.
                FasterReadOnlyListCast<INode, ChaingunNode> spinNodes = GetNodesDB().QueryMetaNodes<ChaingunNode>();
                float maxSpin = 0f;
                for (int i = 0; i < spinNodes.Count; i++)
                {
                    ChaingunNode spinNode = spinNodes[i];
                    SpinState state = spinNode.spinStateComponent.GetSpinState();
                    // Groups with no enabled part are neither spun nor drained, but their current
                    // progress still counts toward the crosshair level.
                    if (state.enabledCount != 0)
                    {
                        UpdateSpin(state, frameDelta, spinNode);
                        if (spinNode.ownerComponent.IsLocal())
                        {
                            DrainPower(state, frameDelta, spinNode.ID);
                        }
                    }

                    if (spinNode.ownerComponent.IsLocal())
                    {
                        // Keeps the highest progress among local groups. For example, local groups
                        // at 0.3 and 0.8 give a level of 0.8, and with no local group the level is
                        // 0.
                        maxSpin = Mathf.Max(state.spinProgress, maxSpin);
                    }
                }

                Indicator.spinLevel = maxSpin;
                yield return null;
            }
        }

        private void AddSpinNode(WeaponSpinNode node)
        {
            FasterList<WeaponSpinNode> group;
            // The key combines machine id and item descriptor, so all weapons of one kind on one
            // machine share a group.
            int groupKey = ItemKeyEncoder.PackItemKey(node.aim.GetMachineId(), node.team.itemDescriptor);
            // Checked before the insert, so the first node added to an empty map starts the tick
            // routine.
            if (spinGroups.Count == 0)
            {
                spinRoutine.Start();
            }

            if (!spinGroups.TryGetValue(groupKey, out group))
            {
                FasterList<WeaponSpinNode> newGroup = (spinGroups[groupKey] = new FasterList<WeaponSpinNode>());
                group = newGroup;
            }

            group.Add(node);
            // Subscribes to the node's shot warning and its enable changes. It then applies the
            // current enabled flag at once, so enabledCount includes this node if it is already
            // enabled.
            node.cooldown.shotIsGoingToBeFired.subscribers += OnShotGoingToBeFired;
            node.owner.isPartEnabled.NotifyOnValueSet(OnPartEnabledChanged);
            OnPartEnabledChanged(node.ID, node.owner.enabled);
        }

        private void RemoveSpinNode(WeaponSpinNode node)
        {
            FasterList<WeaponSpinNode> group;
            int groupKey = ItemKeyEncoder.PackItemKey(node.aim.GetMachineId(), node.team.itemDescriptor);
            // Removing a group's last node deletes its key, and an empty map stops the tick
            // routine, mirroring AddSpinNode.
            if (spinGroups.TryGetValue(groupKey, out group))
            {
                group.Remove(node);
                if (group.Count == 0)
                {
                    spinGroups.Remove(groupKey);
                    if (spinGroups.Count == 0)
                    {
                        spinRoutine.Stop();
                    }
                }
            }

            // Unsubscribing runs even when no group was found, so the node's events are detached
            // in that case as well.
            node.cooldown.shotIsGoingToBeFired.subscribers -= OnShotGoingToBeFired;
            node.owner.isPartEnabled.StopNotify(OnPartEnabledChanged);
        }

        private void OnSpawnPoint(ref SpawnPoint spawnPoint)
        {
            WeaponSpinNode spinNode;
            if (GetNodesDB().TryQueryNode<WeaponSpinNode>(spawnPoint.SpawnId, out spinNode))
            {
                StartSpin(spawnPoint.SpawnId, spinNode.aim.GetMachineId(), spinNode.team.itemDescriptor);
            }
        }

        private void OnShotGoingToBeFired(Emitter _, int nodeId)
        {
            WeaponSpinNode spinNode;
            if (GetNodesDB().TryQueryNode<WeaponSpinNode>(nodeId, out spinNode))
            {
                StartSpin(nodeId, spinNode.aim.GetMachineId(), spinNode.team.itemDescriptor);
            }
        }

        /// <summary>
        /// Tracks how many parts of a group are enabled. Enabling a part increments the count and
        /// resends spinStarted if the group is already spinning, so the new part catches up.
        /// Disabling a part sends spinStopped and decrements the count without going below zero.
        /// Once no enabled part remains, it resets progress and firing.
        /// </summary>
        private void OnPartEnabledChanged(int nodeId, bool enabled)
        {
            SpinState disabledState;
            if (enabled)
            {
                SpinState enabledState;
                ChaingunNode enabledGun;
                if (GetNodesDB().TryQueryNode<ChaingunNode>(nodeId, out enabledGun))
                {
                    enabledState = enabledGun.spinStateComponent.GetSpinState();
                    enabledState.enabledCount++;
                    WeaponSpinNode startedNode;
                    if (enabledState.spinProgress > 0f && GetNodesDB().TryQueryNode<WeaponSpinNode>(nodeId, out startedNode))
                    {
                        startedNode.SpinEvents.spinStarted.Dispatch(ref nodeId);
                    }
                }

                return;
            }

            ChaingunNode disabledGun;
            if (GetNodesDB().TryQueryNode<ChaingunNode>(nodeId, out disabledGun))
            {
                disabledState = disabledGun.spinStateComponent.GetSpinState();
                WeaponSpinNode stoppedNode;
                if (disabledState.spinProgress >= 0f && GetNodesDB().TryQueryNode<WeaponSpinNode>(nodeId, out stoppedNode))
                {
                    stoppedNode.SpinEvents.spinStopped.Dispatch(ref nodeId);
                }

                // For example, a count of 1 becomes 0 and resets the state, while a count already
                // at 0 stays at 0.
                disabledState.enabledCount = Math.Max(disabledState.enabledCount - 1, 0);
                if (disabledState.enabledCount == 0)
                {
                    disabledState.spinProgress = 0f;
                    disabledState.isFiring = false;
                }
            }
        }

        private void StartSpin(int nodeId, int machineId, ItemDescriptor descriptor)
        {
            SpinState state;
            int groupKey = ItemKeyEncoder.PackItemKey(machineId, descriptor);
            ChaingunNode gunNode = GetNodesDB().QueryMetaNode<ChaingunNode>(groupKey);
            state = gunNode.spinStateComponent.GetSpinState();
            // Every shot resets timeSinceShot and takes the hold time of the firing node. The
            // group then keeps spinning until holdTime has passed since the latest shot.
            state.timeSinceShot = 0f;
            state.isFiring = true;
            state.holdTime = GetNodeHoldTime(nodeId);
            // spinStarted is sent only when the group was fully stopped, so shots during spin
            // don't resend it. Disabled members are skipped.
            if (state.spinProgress <= 0f)
            {
                FasterList<WeaponSpinNode> group = spinGroups[groupKey];
                for (int i = 0; i < group.Count; i++)
                {
                    WeaponSpinNode spinNode = group[i];
                    if (!spinNode.owner.disabled)
                    {
                        int spinNodeId = spinNode.ID;
                        spinNode.SpinEvents.spinStarted.Dispatch(ref spinNodeId);
                    }
                }
            }
        }

        private float GetNodeHoldTime(int nodeId)
        {
            return GetHoldTime(GetNodesDB().QueryNode<WeaponSpinNode>(nodeId));
        }

        private float GetGroupHoldTime(int groupKey)
        {
            return GetHoldTime(spinGroups[groupKey][0]);
        }

        /// <summary>
        /// Local weapons take their hold time from the ammo setting value. All others hold for 1.
        /// </summary>
        private float GetHoldTime(WeaponSpinNode spinNode)
        {
            if (spinNode.aim.IsLocal())
            {
                return spinNode.ammo.GetSettingValue();
            }

            return 1f;
        }

        private void UpdateSpin(SpinState state, float deltaTime, ChaingunNode gunNode)
        {
            // This acts as holdTime = max(holdTime, first member's hold time). For example, a
            // stored 0.5 and 0.8 from the first member give 0.8.
            float groupHoldTime = GetGroupHoldTime(gunNode.ID);
            if (groupHoldTime >= state.holdTime)
            {
                state.holdTime = groupHoldTime;
            }

            float spinUpTime = gunNode.spinSettings.spinUpTime;
            float spinDownTime = gunNode.spinSettings.spinDownTime;
            // Spin-up continues while firing and within holdTime of the last shot. After that,
            // SpinDown clears isFiring, so a new shot is needed before the group spins up again.
            if (state.isFiring && state.timeSinceShot <= state.holdTime)
            {
                SpinUp(state, deltaTime, spinUpTime);
            }
            else
            {
                SpinDown(state, deltaTime, spinDownTime, gunNode.ID);
            }
        }

        private static void SpinUp(SpinState state, float deltaTime, float spinUpTime)
        {
            state.timeSinceShot += deltaTime;
            if (state.spinProgress < 1f)
            {
                if (spinUpTime > 0f)
                {
                    // Progress rises linearly over spinUpTime seconds. For example, spinUpTime 2
                    // and a 0.5 s frame add 0.25. The value is not clamped, and the check above
                    // stops further growth once it reaches 1. A non-positive spinUpTime jumps
                    // straight to full spin.
                    state.spinProgress += deltaTime / spinUpTime;
                }
                else
                {
                    state.spinProgress = 1f;
                }
            }
        }

        private void SpinDown(SpinState state, float deltaTime, float spinDownTime, int groupKey)
        {
            state.isFiring = false;
            if (state.spinProgress > 0f)
            {
                if (spinDownTime > 0f)
                {
                    // Progress falls linearly over spinDownTime seconds. Reaching zero or below
                    // triggers the group stop, which sets progress to exactly 0.
                    state.spinProgress -= deltaTime / spinDownTime;
                }
                else
                {
                    state.spinProgress = 0f;
                }

                if (state.spinProgress <= 0f)
                {
                    StopGroupSpin(state, groupKey);
                }
            }
        }

        /// <summary>
        /// Sends spinStopped to each enabled member and zeroes progress. The group key must still
        /// be in spinGroups.
        /// </summary>
        private void StopGroupSpin(SpinState state, int groupKey)
        {
            FasterList<WeaponSpinNode> group = spinGroups[groupKey];
            for (int i = 0; i < group.Count; i++)
            {
                WeaponSpinNode spinNode = group[i];
                if (!spinNode.owner.disabled)
                {
                    int spinNodeId = spinNode.ID;
                    spinNode.SpinEvents.spinStopped.Dispatch(ref spinNodeId);
                }
            }

            state.spinProgress = 0f;
        }

        /// <summary>
        /// Only firing groups drain. Charge falls by the first member's rate times frame time and
        /// never goes below 0. For example, charge 10 at rate 4 over 0.5 s leaves 8.
        /// </summary>
        private void DrainPower(SpinState state, float deltaTime, int groupKey)
        {
            if (state.isFiring)
            {
                WeaponSpinNode spinNode = spinGroups[groupKey][0];
                float drainRate = spinNode.target.GetValue();
                powerNode.HeatSource.SetCharge(Math.Max(0f, powerNode.HeatSource.GetCharge() - drainRate * deltaTime));
            }
        }
}
