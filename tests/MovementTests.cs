/*
 * One test checks that MachineSideInitialiser gives rotor blades and legs a face and side from
 * where they sit along one grid column. Part builds each piece at x 4, y 0 and a chosen z, adds
 * its transform to the controller list and returns its component.
 */
using Simulation;
using Simulation.Hardware.Movement.Rotors;
using Svelto.DataStructures;
using UnityEngine;
using Xunit;

public class MovementTests
{
    /// <summary>
    /// Rotation and grid location are set before the component is added, and transforms enter the
    /// list in the order the pieces are made.
    /// </summary>
    static T Part<T>(FasterList<Transform> controllers, byte z, Quaternion rotation) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.rotation = rotation;
        go.AddComponent<CubeGridLocation>().gridLocation = new Byte3(4, 0, z);
        controllers.Add(go.transform);
        return go.AddComponent<T>();
    }

    [Fact]
    public void RotorsAndLegsTakeTheirFacingAndSideFromTheMidpointOfTheirKind()
    {
        var controllers = new FasterList<Transform>();
        RotorBladeComponentImplementor rearLift = Part<RotorBladeComponentImplementor>(controllers, 2, Quaternion.identity);
        RotorBladeComponentImplementor frontLift = Part<RotorBladeComponentImplementor>(controllers, 8, Quaternion.identity);
        RotorBladeComponentImplementor pusher = Part<RotorBladeComponentImplementor>(controllers, 5, Quaternion.Euler(90f, 0f, 0f));
        CubeLeg rearLeg = Part<CubeLeg>(controllers, 1, Quaternion.identity);
        CubeLeg frontLeg = Part<CubeLeg>(controllers, 9, Quaternion.identity);

        // Both kinds centre on z 5 (rotors at 2, 5 and 8, legs at 1 and 9): pieces below it come
        // out flipped or mirrored, pieces above do not, and the pusher, turned 90 degrees about x,
        // faces Front.
        new MachineSideInitialiser().InitialiseMachine(controllers);

        Assert.Equal(CubeFace.Up, rearLift.rotorData.Face);
        Assert.True(rearLift.rotorData.IsFlipped);
        Assert.Equal(CubeFace.Up, frontLift.rotorData.Face);
        Assert.False(frontLift.rotorData.IsFlipped);
        Assert.Equal(CubeFace.Front, pusher.rotorData.Face);
        Assert.Equal(CubeFace.Front, rearLeg.legData.GetFace());
        Assert.True(rearLeg.legData.isMirrored);
        Assert.False(frontLeg.legData.isMirrored);
    }
}
