/*
 * Drives idle eye animation for nodes grouped by owner id. Each of the three node kinds has its
 * own owner-to-eyes map and owner-to-timer map, filled by the matching AddNode overload. One
 * endless coroutine, started in the constructor, checks every owner's timers once per frame. When
 * a deadline has passed, it schedules the next one and starts a short blink or look task for every
 * on-screen, animated eye of that owner. Blinks swing the lids out and back, while looks turn each
 * eyeball toward one random direction shared by all of that owner's eyes.
 */
using System.Collections;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.Tasks;
using UnityEngine;

internal sealed class BlinkAndLookEngine : MultiNodesEngine<EmptyComponent, AuxiliaryContextRoot, DefaultEngine>, IQueryableNodeEngine, IEngine
{
    /// <summary>
    /// Holds the node database passed in through the nodesDB setter; GetNodesDB returns it, and it
    /// is null until that setter runs.
    /// </summary>
    private IEngineNodeDB _nodesDB;
    /// <summary>
    /// Maps owner id to the eye list for nodes arriving through the EmptyComponent overload; the
    /// second and third maps serve the other two overloads the same way, and every key here always
    /// has a matching entry in the paired timer map.
    /// </summary>
    private Dictionary<int, FasterList<EyeNode>> _firstEyes;
    private Dictionary<int, FasterList<EyeNode>> _secondEyes;
    private Dictionary<int, FasterList<EyeNode>> _thirdEyes;
    /// <summary>
    /// Per-owner blink and look deadlines, in Time.time seconds. MainLoop assigns fields through
    /// the dictionary indexer result, which compiles only if TimerData is a reference type, so
    /// updates land on the stored object.
    /// </summary>
    private Dictionary<int, TimerData> _firstTimers;
    private Dictionary<int, TimerData> _secondTimers;
    private Dictionary<int, TimerData> _thirdTimers;

    public BlinkAndLookEngine()
    {
        _firstEyes = new Dictionary<int, FasterList<EyeNode>>();
        _secondEyes = new Dictionary<int, FasterList<EyeNode>>();
        _thirdEyes = new Dictionary<int, FasterList<EyeNode>>();
        _firstTimers = new Dictionary<int, TimerData>();
        _secondTimers = new Dictionary<int, TimerData>();
        _thirdTimers = new Dictionary<int, TimerData>();
        // The loop starts before any node is added and never ends; with empty maps it just yields
        // each frame.
        TaskRunnerExtensions.Run(MainLoop());
    }

    public IEngineNodeDB GetNodesDB()
    {
        return _nodesDB;
    }

    public IEngineNodeDB nodesDB
    {
        set
        {
            _nodesDB = value;
        }
    }

    /// <summary>
    /// Casts to EyeNode, so a node of another runtime type throws InvalidCastException. The first
    /// node of an owner creates its list and timer, and later nodes only join the list.
    /// </summary>
    protected override void AddNode(EmptyComponent node)
    {
        int ownerId = node.Skin.GetOwnerId();
        if (!_firstEyes.ContainsKey(ownerId))
        {
            FasterList<EyeNode> eyes = new FasterList<EyeNode>();
            _firstEyes.Add(ownerId, eyes);
            TimerData timer = new TimerData();
            // Initial deadlines are absolute Time.time values, not offsets: an owner added at
            // Time.time 10 already has passed deadlines, so it blinks and looks on the next loop
            // pass.
            timer.nextBlinkTime = Random.Range(0.75f, 3f);
            timer.nextLookTime = Random.Range(0.5f, 2f);
            _firstTimers.Add(ownerId, timer);
        }
        _firstEyes[ownerId].Add((EyeNode)node);
    }

    protected override void RemoveNode(EmptyComponent node)
    {
    }

    /// <summary>
    /// Same as the EmptyComponent overload, using the second map pair.
    /// </summary>
    protected override void AddNode(AuxiliaryContextRoot node)
    {
        int ownerId = node.Skin.GetOwnerId();
        if (!_secondEyes.ContainsKey(ownerId))
        {
            FasterList<EyeNode> eyes = new FasterList<EyeNode>();
            _secondEyes.Add(ownerId, eyes);
            TimerData timer = new TimerData();
            timer.nextBlinkTime = Random.Range(0.75f, 3f);
            timer.nextLookTime = Random.Range(0.5f, 2f);
            _secondTimers.Add(ownerId, timer);
        }
        _secondEyes[ownerId].Add((EyeNode)node);
    }

    protected override void RemoveNode(AuxiliaryContextRoot node)
    {
    }

    /// <summary>
    /// Same as the EmptyComponent overload, using the third map pair.
    /// </summary>
    protected override void AddNode(DefaultEngine node)
    {
        int ownerId = node.Skin.GetOwnerId();
        if (!_thirdEyes.ContainsKey(ownerId))
        {
            FasterList<EyeNode> eyes = new FasterList<EyeNode>();
            _thirdEyes.Add(ownerId, eyes);
            TimerData timer = new TimerData();
            timer.nextBlinkTime = Random.Range(0.75f, 3f);
            timer.nextLookTime = Random.Range(0.5f, 2f);
            _thirdTimers.Add(ownerId, timer);
        }
        _thirdEyes[ownerId].Add((EyeNode)node);
    }

    protected override void RemoveNode(DefaultEngine node)
    {
    }

    /// <summary>
    /// For each owner, a passed deadline is moved 0.75–3 s (blink) or 0.5–2 s (look) past now
    /// before the animation starts. Both minimums exceed the 0.2 s animation length, so one owner's
    /// blinks never overlap each other, and neither do its looks.
    /// </summary>
    private IEnumerator MainLoop()
    {
        while (true)
        {
            foreach (int key in _firstEyes.Keys)
            {
                if (Time.time > _firstTimers[key].nextBlinkTime)
                {
                    _firstTimers[key].nextBlinkTime = Time.time + Random.Range(0.75f, 3f);
                    BlinkAll(_firstEyes[key]);
                }
                if (Time.time > _firstTimers[key].nextLookTime)
                {
                    _firstTimers[key].nextLookTime = Time.time + Random.Range(0.5f, 2f);
                    LookAll(_firstEyes[key]);
                }
            }
            foreach (int key in _secondEyes.Keys)
            {
                if (Time.time > _secondTimers[key].nextBlinkTime)
                {
                    _secondTimers[key].nextBlinkTime = Time.time + Random.Range(0.75f, 3f);
                    BlinkAll(_secondEyes[key]);
                }
                if (Time.time > _secondTimers[key].nextLookTime)
                {
                    _secondTimers[key].nextLookTime = Time.time + Random.Range(0.5f, 2f);
                    LookAll(_secondEyes[key]);
                }
            }
            foreach (int key in _thirdEyes.Keys)
            {
                if (Time.time > _thirdTimers[key].nextBlinkTime)
                {
                    _thirdTimers[key].nextBlinkTime = Time.time + Random.Range(0.75f, 3f);
                    BlinkAll(_thirdEyes[key]);
                }
                if (Time.time > _thirdTimers[key].nextLookTime)
                {
                    _thirdTimers[key].nextLookTime = Time.time + Random.Range(0.5f, 2f);
                    LookAll(_thirdEyes[key]);
                }
            }
            // Resumes on the next frame.
            yield return null;
        }
    }

    /// <summary>
    /// Eyes that are off screen or whose Animation is disabled are skipped for this round; they get
    /// no catch-up later.
    /// </summary>
    private void BlinkAll(FasterList<EyeNode> eyes)
    {
        foreach (EyeNode eye in eyes)
        {
            if (!eye.Colors.offScreen && eye.Animation.enabled)
            {
                TaskRunnerExtensions.Run(Blink(eye));
            }
        }
    }

    /// <summary>
    /// Each lid's closed rotation is its current local rotation turned rotateAmounts[i] degrees
    /// about axis[i]. Because lids, rotateAmounts and axis share one index, the last two need at
    /// least as many entries as lids.
    /// </summary>
    private IEnumerator Blink(EyeNode eye)
    {
        int lidCount = eye.EyeComponent.lids.Length;
        Quaternion[] startRotations = new Quaternion[lidCount];
        Quaternion[] endRotations = new Quaternion[lidCount];
        for (int i = 0; i < lidCount; i++)
        {
            startRotations[i] = eye.EyeComponent.lids[i].localRotation;
            Quaternion rotation = Quaternion.AngleAxis(eye.EyeComponent.rotateAmounts[i], eye.EyeComponent.axis[i]);
            endRotations[i] = startRotations[i] * rotation;
        }
        float startTime = Time.time;
        float elapsed = Time.time - startTime;
        while (elapsed < 0.2f)
        {
            elapsed = Time.time - startTime;
            // PingPong with a 0.1 s half-period makes t rise from 0 to 1 and fall back: elapsed
            // 0.05 gives 0.5, 0.1 gives 1 (fully turned), 0.15 gives 0.5.
            float pingPong = Mathf.PingPong(elapsed / 0.1f, 1f);
            for (int i = 0; i < lidCount; i++)
            {
                eye.EyeComponent.lids[i].localRotation = Quaternion.Lerp(startRotations[i], endRotations[i], pingPong);
            }
            yield return null;
        }
        // The last frame can overshoot 0.2 s, so the lids are snapped back to the captured start
        // rotations to end exactly where they began.
        for (int i = 0; i < lidCount; i++)
        {
            eye.EyeComponent.lids[i].localRotation = startRotations[i];
        }
    }

    private void LookAll(FasterList<EyeNode> eyes)
    {
        // Fixing x at 1 while y and z range over ±0.5 keeps the gaze biased toward local +x; for
        // example, (1, 0.5, 0) normalizes to about (0.894, 0.447, 0).
        Vector3 direction = new Vector3(1f, Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f)).normalized;
        foreach (EyeNode eye in eyes)
        {
            if (!eye.Colors.offScreen && eye.Animation.enabled)
            {
                TaskRunnerExtensions.Run(Look(eye, direction));
            }
        }
    }

    /// <summary>
    /// Turns the eyeball from its current rotation to LookRotation(direction) over 0.2 s and leaves
    /// it there until the next look. Quaternion.Lerp clamps progress, so an overshooting last frame
    /// (elapsed 0.22 gives 1.1) lands exactly on the end rotation.
    /// </summary>
    private IEnumerator Look(EyeNode eye, Vector3 direction)
    {
        Quaternion startRotation = eye.EyeComponent.eyeBall.localRotation;
        Quaternion endRotation = Quaternion.LookRotation(direction, Vector3.up);
        float startTime = Time.time;
        float elapsed = Time.time - startTime;
        while (elapsed < 0.2f)
        {
            elapsed = Time.time - startTime;
            float progress = elapsed / 0.2f;
            eye.EyeComponent.eyeBall.localRotation = Quaternion.Lerp(startRotation, endRotation, progress);
            yield return null;
        }
    }
}
