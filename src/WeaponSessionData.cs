/*
 * Mutable per-weapon record that bundles the machine model, cube slots, muzzles, renderers,
 * raycaster, remote inputs and other scene references in public fields for shared use.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class WeaponSessionData
{
    public MachineModel                             Model;
    public FasterList<CubeEntity>                   Slots;
    public FasterList<Transform>                    Muzzles;
    public List<RigidbodyStripper>                  Hits;
    public WeaponRaycast                            Raycaster;
    public GameObject                               Root;
    public List<MachineInputWrapperRemoteClient>    RemoteInputs;
    public ColliderBoundsBuilder                    Wielder;
    public HitEffectPool                            Stats;
    public IVoxelGrid                               Rig;
    public FasterList<Renderer>                     Meshes;
    public Services.Simulation.WeaponOrderSimulation OrderSimulation;
    /// <summary>
    /// Only Buffer and ShotIndex get values at construction, so Buffer is non-null even while every
    /// other reference field is still unset.
    /// </summary>
    public TransformPair                            Buffer = new TransformPair();
    public int                                      ShotIndex = -1;
}
