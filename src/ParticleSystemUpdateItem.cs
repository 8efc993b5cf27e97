/*
 * Serializable record pairing a particle system with a typeUpdater and initial and final float
 * values.
 */
using UnityEngine;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;


[System.Serializable]
internal sealed class ParticleSystemUpdateItem
{
	public ParticleSystem	particleSystem;
	public typeUpdater		type;
	public float			initialValue;
	public float			finalValue;
}
