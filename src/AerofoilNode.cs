/*
 * Svelto ECS node that groups one entity's aerofoil effects, movement, position, aerofoil and ammo
 * components under its ID.
 */
using UnityEngine;

using Svelto.ECS;

internal sealed class AerofoilNode : NodeWithID
{
    public Simulation.Hardware.Movement.Aerofoil.IAerofoilAFXComponent Aerofoil;
    public MovementData2 AerofoilSoundController;
    public PositionComponent Turn;
    public AerofoilComponent TurnSoundController;
    public AmmoData healthComponent;
}
