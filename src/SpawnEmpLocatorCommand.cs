/*
 * A command that takes a SpawnPointData through Inject. On Execute it copies the level and
 * position into one reused RemoteLocatorData and dispatches it by reference.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;
using UnityEngine;

sealed class SpawnEmpLocatorCommand : IDispatchableCommandWithDependency
{
    [Inject]
    internal RemoteLocatorObservable Dispatcher { private get; set; }

    public void Execute()
    {
        _locatorData.SetValues(_spawnPoint.Level, _spawnPoint.Position);
        Dispatcher.Dispatch(ref _locatorData);
    }

    public IDispatchableCommand Inject(object dependency)
    {
        // Execute reads _spawnPoint, so Inject must be called first with a SpawnPointData.
        _spawnPoint = dependency as SpawnPointData;
        return this;
    }

    private SpawnPointData _spawnPoint;
    /// <summary>
    /// One instance is reused for every Execute and passed by ref, so each dispatch carries the
    /// values set just before it.
    /// </summary>
    private RemoteLocatorData _locatorData = new RemoteLocatorData(0, Vector3.zero);
}
