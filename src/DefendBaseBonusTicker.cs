/*
 * Counts destroyed cubes by cube type ID for each player game ID, then sends the whole table as
 * one DefendTheBaseBonusRequest network command. Counting happens in OnCubesDestroyed only while
 * tracking is enabled. The table is sent when the cooldown runs out in Tick, when a chassis is
 * removed, when FlushRequested fires, or through a task queued on a world switch. sendStats always
 * clears the table and resets the cooldown, so a count is sent at most once.
 * OnDependenciesInjected and Unregister add and remove the two listeners as a pair.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Fabric;
using RCNetwork.Events;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Tasks;
using Svelto.Ticker.Legacy;
using UnityEngine;
using Random = System.Random;

class DefendBaseBonusTicker : IInitialize,
    ITickable,
    ITickableBase
{
    [Inject]
    internal WorldSwitchNotifier WorldSwitchNotifier
    {
        private get
        {
            return _worldSwitchNotifier;
        }
        set
        {
            _worldSwitchNotifier = value;
        }
    }
    
    [Inject]
    internal INetworkCommandDispatcher NetworkDispatcher
    {
        private get
        {
            return _msgDispatcher;
        }
        set
        {
            _msgDispatcher = value;
        }
    }
    
    [Inject]
    internal VoidEvent FlushRequested
    {
        private get
        {
            return _flushRequested;
        }
        set
        {
            _flushRequested = value;
        }
    }
    
    public void OnDependenciesInjected()
    {
        WorldSwitchNotifier.AddModeChangedListener(onWorldSwitched);

        FlushRequested.AddListener(sendStats);
	}

	public void Unregister()
    {
        WorldSwitchNotifier.RemoveModeChangedListener(onWorldSwitched);

        FlushRequested.RemoveListener(sendStats);
	}

    /// <summary>
    /// Adds a task to the notifier's task collection instead of sending at once, so the flush runs
    /// as part of the world-switch tasks.
    /// </summary>
    void onWorldSwitched( WorldSwitchMode switchMode )
    {
		((TaskCollection)WorldSwitchNotifier.GetTasks()).Add(switchMode2Progression());
    }

	/// <summary>
	/// The cooldown only counts down while stats are pending. It starts at 0, so the first pending
	/// stats go out on the next tick; after each send it is reset to 5 seconds. For example, with 5
	/// s left and 0.016 s frames, the send happens on about the 313th tick.
	/// </summary>
	public void Tick( float deltaSec )
    {
        if ( _dictBonusStats.Count > 0 )
        {
            _cooldown -= deltaSec;

            if ( _cooldown <= 0 )
                sendStats();
        }
    }

    public void Prepare()
    {
        
    }

    public void EnableTracking()
    {
        _enableTick = true;
    }

    public void DisableTracking()
    {
        _enableTick = false;
    }

    /// <summary>
    /// Chassis removal flushes any pending stats even when tracking is disabled.
    /// </summary>
    public void OnCubesDestroyed(int gameID, FasterList<CubeEntity> cubes, bool isChassisRemoved)
    {
        if ( _enableTick )
        {
            cacheCubesOfPlayer( gameID, cubes );
        }
        
        if ( isChassisRemoved && _dictBonusStats.Count > 0 )
            sendStats();
	}

    IEnumerator switchMode2Progression()
    {
		if ( _dictBonusStats.Count > 0 )
			sendStats();

        yield break;
    }

    void sendStats()
    {
        if (_dictBonusStats.Count > 0)
            _msgDispatcher.DispatchCommandOne(NetworkEvent.DefendTheBaseBonusRequest, new
            LookupTableData(_dictBonusStats));

        // Clearing and the cooldown reset run even when there was nothing to send.
        _dictBonusStats.Clear();
        _cooldown = 5f;
    }

    /// <summary>
    /// Each destroyed cube adds one to its type's count for this player. For example, two cubes of
    /// type 7 and one of type 9 give {7: 2, 9: 1} under gameID. The player's inner dictionary is
    /// created on first use, and an empty list changes nothing.
    /// </summary>
    void cacheCubesOfPlayer( int gameID, FasterList<CubeEntity> cubes )
    {
        uint cubeIndex = 0;
        
        for ( var i = 0; i < cubes.Count; i++ )
        {
            var cube = cubes[ i ];
            cubeIndex = cube.GetCubeData().cubeType.ID;

            Dictionary<uint, uint> dictCubes = null;

            if (!_dictBonusStats.TryGetValue(gameID, out dictCubes))
            {
                dictCubes = new Dictionary<uint, uint>();
                _dictBonusStats.Add(gameID, dictCubes);
            }

            if (!dictCubes.ContainsKey(cubeIndex))
            {
                dictCubes.Add(cubeIndex, 0);
            }

            dictCubes[cubeIndex]++;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    WorldSwitchNotifier _worldSwitchNotifier;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    INetworkCommandDispatcher _msgDispatcher;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    VoidEvent _flushRequested;

    float _cooldown;
    bool _enableTick;
    Dictionary<int, Dictionary<uint, uint>> _dictBonusStats = new Dictionary<int, Dictionary<uint, uint>>();
}
