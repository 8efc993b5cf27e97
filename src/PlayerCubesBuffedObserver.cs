/*
 * Declares an observable for PlayerCubesBuffedDependency values, adding no members of its own.
 */
using Kpi;
using Simulation.TeamBuff;
using Svelto.Observer;
using System.CodeDom.Compiler;

internal sealed class PlayerCubesBuffedObserver : Observable<PlayerCubesBuffedDependency>
{
}
