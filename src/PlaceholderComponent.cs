/*
 * Declares an empty class with no fields or behavior, only a public parameterless constructor.
 */
using UnityEngine;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Utilities;
using Simulation;
using Simulation.Hardware.Weapons;
using RCNetwork;
using RCNetwork.Events;
using RCNetwork.MatchMaking;


internal sealed class PlaceholderComponent
{
    public PlaceholderComponent()
    {

    }
}
