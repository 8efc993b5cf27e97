/*
 * Adds movement-related nodes and implementors to an entity descriptor, based on which kinds of
 * part the weapon session's slots contain. Both methods first scan every slot into six presence
 * flags. They then add a fixed set of node builders and newly created implementors for each flag
 * that is set. The full variant also wires the steering and tank-track nodes, while the reduced
 * variant adds fewer nodes for the same parts. Slot order and repeated parts make no difference,
 * because only presence is recorded.
 */
using Svelto.ECS;


static class EntityWiring
{
    /// <summary>
    /// Front, back and rotor parts share the steering nodes and one SteeringComponentImplementor.
    /// Front or rotor parts then add a NodeBundle with a VehicleMotionState, and each of the three
    /// adds its own node and implementor. If no slot matches a listed type, nothing is added.
    /// </summary>
    internal static void WireFullEntity(WeaponSessionData weapons, EntityDescriptor entityDescriptor)
    {
        ItemDescriptor itemDescriptor;
        bool hasFront = false, hasBack = false;
        bool hasTires = false, hasCinematic = false, hasThrusterQuad = false, hasPropellersQuad = false;

        // The types are tested in this order within an else-if chain, so a descriptor matching
        // more than one type counts only for the first match. Descriptors of any other type set no
        // flag.
        for (int i = weapons.Slots.Count - 1; i >= 0; i--)
        {
            var item = weapons.Slots[i];
            itemDescriptor = item.GetCubeData().itemDescriptor;
            if (itemDescriptor is DummyFrontCustomBase)
            {
                hasFront = true;
            }
            else
            if (itemDescriptor is DummyBackCustomBase)
            {
                hasBack = true;
            }
            else
            if (itemDescriptor is WheelPieceItemBase)
            {
                hasTires = true;
            }
            else
            if (itemDescriptor is TrackPieceItemBase)
            {
                hasCinematic = true;
            }
            else
            if (itemDescriptor is ThrusterItemBase)
            {
                hasThrusterQuad = true;
            }
            else
            if (itemDescriptor is RotorItemBase)
            {
                hasPropellersQuad = true;
            }
        }

        if (hasCinematic)
        {
            // Track pieces set hasCinematic, which adds only the MachineNode6 builder and no
            // implementor.
            entityDescriptor.AddNodes(new NodeBuilder<MachineNode6>());
        }

        if (hasTires)
        {
            entityDescriptor.AddNodes(new NodeBuilder<MachineNode2>(), new NodeBuilder<VehicleMovementInputNode>(), new NodeBuilder<RobotPartsNode>());

            // A new MotionSettings instance is created on each call, so implementors are never
            // shared between entities.
            var wheelRotationUpdateSimulationEngine = new MotionSettings();
            entityDescriptor.AddImplementors(wheelRotationUpdateSimulationEngine);
        }

        if (hasThrusterQuad)
        {
            entityDescriptor.AddNodes(new NodeBuilder<TurretNode2>());

            Simulation.Hardware.Movement.Thruster.PropellerAudioComponentImplementor propellerAudioEngine = new Simulation.Hardware.Movement.Thruster.PropellerAudioComponentImplementor();
            entityDescriptor.AddImplementors(propellerAudioEngine);
        }

        // This block runs once for any mix of front, back and rotor parts, so the steering nodes
        // and their implementor are added a single time.
        if (hasFront || hasBack || hasPropellersQuad)
        {
            entityDescriptor.AddNodes(new NodeBuilder<SteeringNode>(), new NodeBuilder<ComponentNode3>());
            entityDescriptor.AddImplementors(new SteeringComponentImplementor());

            if (hasFront || hasPropellersQuad)
            {
                entityDescriptor.AddNodes(new NodeBuilder<NodeBundle>());

                VehicleMotionState lineTransformUpdateSimulationEngine = new VehicleMotionState();
                entityDescriptor.AddImplementors(lineTransformUpdateSimulationEngine);

            }

            if (hasFront)
            {
                entityDescriptor.AddNodes(new NodeBuilder<ModelNode>());

                WeaponSettingsNode timedActionSimulationEngine = new WeaponSettingsNode();
                entityDescriptor.AddImplementors(timedActionSimulationEngine);
            }

            if (hasPropellersQuad)
            {
                entityDescriptor.AddNodes(new NodeBuilder<VehicleDataNode>());

                ToggleState hoveringSimulationEngine = new ToggleState();
                entityDescriptor.AddImplementors(hoveringSimulationEngine);
            }

            if (hasBack)
            {
                // Back parts add the tank-track machine and audio nodes, plus three implementors:
                // a TargetVisibilityState, the track audio manager and the track machine
                // implementor.
                entityDescriptor.AddNodes(new NodeBuilder<TankTrackMachineNode>(), new NodeBuilder<AudioNode>());

                TargetVisibilityState tankTrackContactManagerEngine = new TargetVisibilityState();
                Simulation.Hardware.Movement.TankTracks.TankTrackAudioManagerComponentImplementor tankTrackAudioManagerEngine = new Simulation.Hardware.Movement.TankTracks.TankTrackAudioManagerComponentImplementor();

                entityDescriptor.AddImplementors(tankTrackContactManagerEngine, tankTrackAudioManagerEngine, new Simulation.Hardware.Movement.TankTracks.TankTrackMachineImplementor());
            }

        }
    }

    /// <summary>
    /// Uses the same slot scan as WireFullEntity, with these differences: tires add UnitNode
    /// instead of MachineNode2, there is no shared steering block, and front and rotor parts add
    /// only their own node and implementor.
    /// </summary>
    internal static void WireReducedEntity(WeaponSessionData weapons, EntityDescriptor entityDescriptor)
    {
        ItemDescriptor itemDescriptor;
        bool hasFront = false, hasBack = false;
        bool hasTires = false, hasCinematic = false, hasThrusterQuad = false, hasPropellersQuad = false;

        for (int i = weapons.Slots.Count - 1; i >= 0; i--)
        {
            var item = weapons.Slots[i];
            itemDescriptor = item.GetCubeData().itemDescriptor;
            if (itemDescriptor is DummyFrontCustomBase)
            {
                hasFront = true;
            }
            else
            if (itemDescriptor is DummyBackCustomBase)
            {
                hasBack = true;
            }
            else
            if (itemDescriptor is WheelPieceItemBase)
            {
                hasTires = true;
            }
            else
            if (itemDescriptor is TrackPieceItemBase)
            {
                hasCinematic = true;
            }
            else
            if (itemDescriptor is ThrusterItemBase)
            {
                hasThrusterQuad = true;
            }
            else
            if (itemDescriptor is RotorItemBase)
            {
                hasPropellersQuad = true;
            }
        }

        if (hasCinematic)
        {
            entityDescriptor.AddNodes(new NodeBuilder<MachineNode6>());
        }

        if (hasTires)
        {
            entityDescriptor.AddNodes(new NodeBuilder<UnitNode>(), new NodeBuilder<VehicleMovementInputNode>(), new NodeBuilder<RobotPartsNode>());

            var wheelRotationUpdateSimulationEngine = new MotionSettings();
            entityDescriptor.AddImplementors(wheelRotationUpdateSimulationEngine);
        }

        if (hasThrusterQuad)
        {
            entityDescriptor.AddNodes(new NodeBuilder<TurretNode2>());

            Simulation.Hardware.Movement.Thruster.PropellerAudioComponentImplementor propellerAudioEngine = new Simulation.Hardware.Movement.Thruster.PropellerAudioComponentImplementor();
            entityDescriptor.AddImplementors(propellerAudioEngine);
        }

        if (hasFront)
        {
            entityDescriptor.AddNodes(new NodeBuilder<ModelNode>());

            WeaponSettingsNode timedActionSimulationEngine = new WeaponSettingsNode();
            entityDescriptor.AddImplementors(timedActionSimulationEngine);
        }

        if (hasPropellersQuad)
        {
            entityDescriptor.AddNodes(new NodeBuilder<VehicleDataNode>());

            ToggleState hoveringSimulationEngine = new ToggleState();
            entityDescriptor.AddImplementors(hoveringSimulationEngine);
        }

        // Back parts add only the audio node and the track audio manager here. There is no
        // tank-track machine node, contact state or machine implementor.
        if (hasBack)
        {
            entityDescriptor.AddNodes(new NodeBuilder<AudioNode>());

            Simulation.Hardware.Movement.TankTracks.TankTrackAudioManagerComponentImplementor tankTrackAudioManagerEngine = new Simulation.Hardware.Movement.TankTracks.TankTrackAudioManagerComponentImplementor();

            entityDescriptor.AddImplementors(tankTrackAudioManagerEngine);
        }
    }
}
