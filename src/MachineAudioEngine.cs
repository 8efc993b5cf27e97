/*
 * Drives each machine's hover-engine sound from the state of its hover parts. Adding a machine
 * node starts one task routine for that machine, which loops every frame. On each pass, if the
 * machine is functional and not stunned, it samples velocity and input. It then scans the
 * machine's hover nodes in the grouped struct list, keyed by machine ID, counting the parts whose
 * aerofoil is in range and keeping the highest engine level. The count starts or stops the sound,
 * and level, velocity and input are sent as audio parameters only when they change. Hover nodes
 * enter the group through AddNode and leave through Disable. Removing a machine node stops its
 * task.
 */
using System.Collections;
using System.Collections.Generic;
using Fabric;
using Simulation;
using Simulation.Hardware;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.Tasks;
using UnityEngine;

/// <summary>
/// Engine to handle the hardware audio for Machines
/// </summary>
internal sealed class MachineAudioEngine : MultiNodesEngine<HoverNode, MachineNode6>, IQueryableNodeEngine, IActivableNodeEngine<HoverNode>, IGroupedStructNodesEngine<HoverNode>
{
    #region IGroupedEngine implementation
    /// <summary>
    /// Re-enabling goes through the engine's Add path. Disable takes the node out of its group
    /// directly, so a disabled part stops counting toward its machine's track count and level.
    /// </summary>
    public void Enable(INode node)
    {
        Add((HoverNode)node);
    }

    public void Disable(INode node)
    {
        HoverNode nodeCasted = (HoverNode)node;
        _hardwareStateGroup.Remove(nodeCasted.groupID, nodeCasted);
    }

    /// <summary>
    /// Creates the group storage over the shared lists. AddNode(HoverNode), Disable and the refresh
    /// loop all use _hardwareStateGroup, so this must run before any of them or they hit a null
    /// field.
    /// </summary>
    public void CreateStructNodes(SharedGroupedStructNodesLists sharedLists)
    {
        _hardwareStateGroup = new StructGroupNodes<HoverNode>(sharedLists);
    }
    #endregion

    /// <summary>
    /// This structure holds all the data navigated by the engine for one machine node
    /// </summary>
    struct MachineAudioState
    {
        public readonly IMachineFunctionalComponent functionalComponent;
        public readonly IMachineStunComponent        stunnedComponent;
        public readonly int                          machineId;

        private readonly Rigidbody                   _rigidbody;

        AnalogInputSource                            _inputSource;

        /// <summary>
        /// _isPlaying and the _last* fields remember what was last sent to the audio system, so the
        /// update methods post only when something changes.
        /// </summary>
        bool                                         _isPlaying;
        GameObject                                   _audioObject;
        float                                        _velocityLevel;
        private float                                _inputLevel;
        private int                                  _lastMaxLevel;
        private float                                _lastVelocity;
        private float                                _lastInput;

        /// <summary>
        /// The call to this() zero-initialises every field first, so a new state starts not
        /// playing, with all last-sent values at 0.
        /// </summary>
        public MachineAudioState(MachineNode6 node) : this()
        {
            functionalComponent = node.FunctionalState;
            stunnedComponent    = node.StunState;
            _rigidbody          = node.Power.rb;
            _inputSource        = node.Body;

            SetAudioObject(node.Damage.audioGO);

            machineId = node.ID;
        }

        public bool IsPlaying()
        {
            return _isPlaying;
        }

        internal void SetPlaying(bool b)
        {
            _isPlaying = b;
        }

        public GameObject GetAudioObject()
        {
            return _audioObject;
        }

        private void SetAudioObject(GameObject obj)
        {
            _audioObject = obj;
        }

        public float GetVelocityLevel()
        {
            return _velocityLevel;
        }

        private void SetVelocityLevel(float velo)
        {
            _velocityLevel = velo;
        }

        public float GetInputLevel()
        {
            return _inputLevel;
        }

        private void SetInputLevel(float val)
        {
            _inputLevel = val;
        }

        public int GetLastMaxLevel()
        {
            return _lastMaxLevel;
        }

        internal void SetLastMaxLevel(int val)
        {
            _lastMaxLevel = val;
        }

        public float GetLastVelocity()
        {
            return _lastVelocity;
        }

        internal void SetLastVelocity(float val)
        {
            _lastVelocity = val;
        }

        public float GetLastInput()
        {
            return _lastInput;
        }

        internal void SetLastInput(float val)
        {
            _lastInput = val;
        }

        /// <summary>
        /// Velocity magnitude is clamped to 0..15 and divided by 15, so 7.5 gives 0.5 and 30 gives
        /// 1. Input level is the squared length of the four-component digital input, clamped to
        /// 0..1, so (1,1,0,0) gives 2 and then 1.
        /// </summary>
        public void SampleInputs()
        {
            var speedLimit = 15f;
            SetVelocityLevel(Mathf.Clamp(_rigidbody.velocity.magnitude, 0, speedLimit) / speedLimit);
            Vector4 input = _inputSource.digitalInput;
            SetInputLevel(Mathf.Clamp01(input.sqrMagnitude));
        }
    }

    /// <summary>
    /// Does nothing while the sound is stopped. The max level is sent on any change. Velocity and
    /// input are sent only when they move more than 0.01 from the last sent value, so 0.500 to
    /// 0.505 is skipped but 0.500 to 0.52 is sent. ref keeps the updated last values in the
    /// caller's copy.
    /// </summary>
    private void UpdateAudioSound(ref MachineAudioState machine, float velocityLevel, float inputLevel, int maxLevel)
    {
        if (machine.IsPlaying())
        {
            if (machine.GetLastMaxLevel() != maxLevel)
            {
                EventManager.Instance.SetParameter(StringLookup.Lookup(1458818283), StringLookup.Lookup(1458818223), maxLevel, machine.GetAudioObject());
                machine.SetLastMaxLevel(maxLevel);
            }

            if (Mathf.Abs(machine.GetLastVelocity() - velocityLevel) > 0.01f)
            {
                EventManager.Instance.SetParameter(StringLookup.Lookup(1458818283), StringLookup.Lookup(1458818260), velocityLevel, machine.GetAudioObject());
                machine.SetLastVelocity(velocityLevel);
            }

            if (Mathf.Abs(machine.GetLastInput() - inputLevel) > 0.01f)
            {
                EventManager.Instance.SetParameter(StringLookup.Lookup(1458818283), StringLookup.Lookup(1458818203), inputLevel, machine.GetAudioObject());
                machine.SetLastInput(inputLevel);
            }
        }
    }

    /// <summary>
    /// The MachineAudioState struct is built here and passed into the iterator, so the loop owns
    /// its own state. Tasks are keyed by node ID, and Dictionary.Add throws if the same ID is added
    /// twice.
    /// </summary>
    protected override void AddNode(MachineNode6 node)
    {
        ITaskRoutine task = TaskRunner.Instance.AllocateNewTaskRoutine();

        IEnumerator execute = RefreshHardwareStates(new MachineAudioState(node));
        task.SetEnumerator(execute);
        task.Start();

        _runningTasks.Add(node.ID, task);
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException if no task was started for this ID.
    /// </summary>
    protected override void RemoveNode(MachineNode6 node)
    {
        ITaskRoutine task = _runningTasks[node.ID];
        task.Stop();

        _runningTasks.Remove(node.ID);
    }

    /// <summary>
    /// Parts are filed under their groupID, and the refresh loop looks them up by machine ID, so
    /// the two must match for a part to be heard.
    /// </summary>
    protected override void AddNode(HoverNode node)
    {
        _hardwareStateGroup.Add(node.groupID, node);
    }

    protected override void RemoveNode(HoverNode node)
    {
    }

    /// <summary>
    /// ITaskRoutine version - can be stopped and restart arbitrarily.
    /// Loops on frames and refreshes the machine audio from its active hardware pieces
    /// </summary>
    /// <param name="machine"></param>
    /// <returns></returns>
    IEnumerator RefreshHardwareStates(MachineAudioState machine)
    {
        // Runs once per frame until the task is stopped. The counters reset on every pass, so a
        // disabled or stunned machine reports 0 tracks and level 0, which stops the sound.
        while (true)
        {
            int totalActiveTrackCount = 0;
            int totalActiveTrackLevel = 0;

            if (machine.functionalComponent.functionalsEnabled && machine.stunnedComponent.stunned == false)
            {
                machine.SampleInputs();

                // Looks up this machine's hover nodes by its ID cast to short; the loop is bounded
                // by the returned count.
                var cubeListByTypeID = _hardwareStateGroup.GetList((short)machine.machineId, out int count);
                for (int c = 0; c < count; c++)
                {
                    var node = cubeListByTypeID[c];

                    // Only in-range parts count, and the highest level wins: in-range levels 1, 3
                    // and 2 give a count of 3 and a level of 3.
                    if (node.aerofoilComponent.inRange == false)
                        continue;

                    totalActiveTrackCount++;
                    var level = node.engineComponent.level;

                    if (level > totalActiveTrackLevel)
                        totalActiveTrackLevel = level;

                }
            }

            // Start/stop runs before the parameter update, so on the frame the sound starts,
            // UpdateAudioSound already sees it playing and sends its parameters.
            UpdateAudioSoundEnginePitch(ref machine, totalActiveTrackCount);
            UpdateAudioSound(ref machine, machine.GetVelocityLevel(), machine.GetInputLevel(), totalActiveTrackLevel);

            // Yielding null hands control back until the next frame.
            yield return null;
        }
    }

    /// <summary>
    /// Posts PlaySound when the count goes from none to some, and StopSound when it goes back to
    /// zero; an unchanged state posts nothing.
    /// </summary>
    void UpdateAudioSoundEnginePitch(ref MachineAudioState machine, int trackTypeCount)
    {
        if (!machine.IsPlaying() && trackTypeCount > 0)
        {
            EventManager.Instance.PostEvent(StringLookup.Lookup(1458818283), EventAction.PlaySound, null, machine.GetAudioObject());
            machine.SetPlaying(true);
        }
        else if (machine.IsPlaying() && trackTypeCount == 0)
        {
            EventManager.Instance.PostEvent(StringLookup.Lookup(1458818283), EventAction.StopSound, null, machine.GetAudioObject());
            machine.SetPlaying(false);
        }
    }

    StructGroupNodes<HoverNode>              _hardwareStateGroup;

    /// <summary>
    /// Maps each machine ID to its audio loop task, so RemoveNode can stop the right one.
    /// </summary>
    readonly Dictionary<int, ITaskRoutine>   _runningTasks = new Dictionary<int, ITaskRoutine>();

    public IEngineNodeDB nodesDB
    {
        set { _nodesDb = value; }
    }

    public IEngineNodeDB GetNodesDB()
    {
        return _nodesDb;
    }

    IEngineNodeDB                            _nodesDb;
}
