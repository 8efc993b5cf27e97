/*
 * Animates a paint flood fill across the selected cubes. StartFill paints the start cube and does
 * a dry run of the fill to count its waves, then each Tick paints the next wave of unvisited
 * neighbours until the visited set covers the selection, which fires the completion callbacks.
 * CompleteFill instead reverts every painted wave, last first, as a coroutine. Before a cube is
 * repainted its scheme and palette index are saved in lmd and lme, and its group's ios flag marks
 * it as reached so later waves skip it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Mothership;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

internal sealed class PaintFillAnimator
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IVoxelGrid gridModel;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    System.Action onCompleted;

    public PaintFillProgressView progressView;

    byte targetPaletteIndex;

    ColorSchemeData targetColorScheme;

    HashSet<CubeEntity> selectedCubes;

    FasterList<CubeEntity> currentWave;

    FasterList<CubeEntity> nextWave;

    FasterList<CubeEntity> remainingCubes;

    FasterList<CubeEntity> changedCubes;

    /// <summary>
    /// Waves in the order they were painted, so AnimateRevert can walk them backwards.
    /// </summary>
    FasterList<FasterList<CubeEntity>> paintedWaves;

    /// <summary>
    /// Cubes reached so far; the fill ends when its count reaches that of selectedCubes.
    /// </summary>
    HashSet<CubeEntity> visitedCubes;

    float stepInterval;

    float stepTimer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool isRunning;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool isFinishing;

    public PaintFillAnimator()
    {
        onCompleted = NoOp;
        selectedCubes = new HashSet<CubeEntity>();
        currentWave = new FasterList<CubeEntity>();
        nextWave = new FasterList<CubeEntity>();
        remainingCubes = new FasterList<CubeEntity>();
        changedCubes = new FasterList<CubeEntity>();
        paintedWaves = new FasterList<FasterList<CubeEntity>>();
        visitedCubes = new HashSet<CubeEntity>();
    }

    [Inject]
    internal IVoxelGrid GridModel
    {
        private get => gridModel;

        set => gridModel = value;
    }

    [Inject]
    internal CubeColorManager CubeWriter { get; private set; }

    [Inject]
    internal IHudController StateWriter { get; private set; }

    /// <summary>
    /// Compare-and-swap loop: if another thread changed onCompleted between the read and the swap,
    /// the combine is retried on the newer value.
    /// </summary>
    public void AddCompletedCallback(System.Action callback)
    {
        var current = onCompleted;
        System.Action previous;
        do
        {
            previous = current;
            current = Interlocked.CompareExchange(ref onCompleted, (System.Action)System.Delegate.Combine(previous, callback), previous);
        }
        while (!ReferenceEquals(current, previous));
    }

    /// <summary>
    /// Same retry loop as AddCompletedCallback; Delegate.Remove drops the last occurrence of
    /// callback from the chain.
    /// </summary>
    public void RemoveCompletedCallback(System.Action callback)
    {
        var current = onCompleted;
        System.Action previous;
        do
        {
            previous = current;
            current = Interlocked.CompareExchange(ref onCompleted, (System.Action)System.Delegate.Remove(previous, callback), previous);
        }
        while (!ReferenceEquals(current, previous));
    }

    public bool IsRunning() => isRunning;

    private void SetRunning(bool value) => isRunning = value;

    public bool IsFinishing() => isFinishing;

    private void SetFinishing(bool value) => isFinishing = value;

    internal void StartFill(Byte3 startPosition, byte paletteIndex, ColorSchemeData colorScheme)
    {
        SetRunning(true);
        StateWriter.LockToolMode(0);
        stepTimer = 0;
        targetPaletteIndex = paletteIndex;
        targetColorScheme = colorScheme;
        selectedCubes.Clear();
        // The selection is copied before CountSteps, whose loop runs until the visited count
        // reaches the selection count.
        selectedCubes.UnionWith(GridModel.GetSelectedObjects());
        var startCube = GridModel.GetCellView(startPosition).GetTarget();
        // CountSteps leaves visitedCubes empty and every ios flag cleared, so the start cube has
        // to be marked again afterwards.
        var stepCount = CountSteps(startCube);

        currentWave.FastClear();

        startCube.lmd = startCube.ColorScheme;
        startCube.lme = startCube.PaletteIndex;
        startCube.ColorScheme = colorScheme;
        startCube.PaletteIndex = paletteIndex;

        currentWave.Add(startCube);
        CubeWriter.ApplyCubeColors(currentWave);

        startCube.GetGroup().ios = true;
        visitedCubes.Add(startCube);

        // Spreads the fill over about 1.5 seconds; for example 6 steps give 0.25 s per wave.
        // CountSteps returns at least 1, so the divisor is never zero.
        this.stepInterval = 1.5f / stepCount;
        progressView.ShowProgressBar(stepCount);
    }

    internal void Tick()
    {
        stepTimer += Time.deltaTime;
        // The leftover time is dropped when the timer resets, so at most one wave advances per
        // frame.
        if (stepTimer > stepInterval)
        {
            stepTimer = 0;
            AdvanceWave(currentWave);

            progressView.StepForward();
        }
    }

    internal void CompleteFill()
    {
        if (IsRunning())
        {
            SetRunning(false);
            SetFinishing(true);
            // The current wave is added too, so the revert also covers it.
            paintedWaves.Add(currentWave);
            // The revert takes about a quarter second in total; for example 5 waves give 0.05 s
            // between them.
            var stepDelay = 0.25f / paintedWaves.Count;

            TaskRunner.Instance.Run(AnimateRevert(stepDelay));
        }
    }

    /// <summary>
    /// Restores each cube from lme and lmd, one wave per step from the newest back to the start
    /// cube, then clears the ios flags and the fill state and unlocks the tool mode.
    /// </summary>
    IEnumerator AnimateRevert(float stepDelay)
    {
        for (var waveIndex = paintedWaves.Count - 1; waveIndex >= 0; waveIndex--)
        {
            for (var i = 0; i < paintedWaves[waveIndex].Count; i++)
            {
                paintedWaves[waveIndex][i].PaletteIndex = paintedWaves[waveIndex][i].lme;
                paintedWaves[waveIndex][i].ColorScheme = paintedWaves[waveIndex][i].lmd;
            }

            CubeWriter.ApplyCubeColors(paintedWaves[waveIndex]);
            progressView.StepBackward();

            yield return new Svelto.Tasks.Enumerators.WaitForSecondsEnumerator(stepDelay);
        }

        foreach (var cube in visitedCubes)
        {
            cube.GetGroup().ios = false;
        }

        visitedCubes.Clear();
        paintedWaves.FastClear();
        progressView.ClearProgressBar();

        SetFinishing(false);
        StateWriter.UnlockToolMode(0);
    }

    void AdvanceWave(FasterList<CubeEntity> wave)
    {
        // The wave being expanded is recorded, and PaintUnreachedCubes is passed this same wave,
        // not the new one. Disconnected cubes are therefore painted one tick after a wave comes
        // back empty.
        paintedWaves.Add(wave);
        currentWave = ExpandWave(currentWave);
        PaintUnreachedCubes(wave);

        // onCompleted runs before SetRunning(false), so callbacks still see IsRunning report true.
        if (visitedCubes.Count >= selectedCubes.Count)
        {
            foreach (var cube in visitedCubes)
                cube.GetGroup().ios = false;
            visitedCubes.Clear();
            currentWave.FastClear();
            paintedWaves.FastClear();
            progressView.ClearProgressBar();
            onCompleted();
            SetRunning(false);
            StateWriter.UnlockToolMode(0);
        }
    }

    /// <summary>
    /// Gathers the unvisited neighbours of every cube in the wave into the shared nextWave and
    /// paints them, then applies only the cubes whose palette index changed and marks the rest as
    /// reached. The result is a new list and not nextWave itself, because nextWave is cleared on
    /// the next call while the result stays in paintedWaves.
    /// </summary>
    FasterList<CubeEntity> ExpandWave(FasterList<CubeEntity> wave)
    {
        nextWave.FastClear();
        for (var i = 0; i < wave.Count; i++)
        {
            CollectNeighbours(wave[i], nextWave);
        }

        PaintNextWave();

        CubeWriter.ApplyCubeColors(changedCubes);

        for (var i = 0; i < nextWave.Count; i++)
        {
            nextWave[i].GetGroup().ios = true;
            visitedCubes.Add(nextWave[i]);
        }

        return new FasterList<CubeEntity>(nextWave);
    }

    void PaintNextWave()
    {
        changedCubes.FastClear();
        for (var i = 0; i < nextWave.Count; i++)
        {
            // Only cubes whose palette index differs go to changedCubes, but old values are saved
            // and the target is written for every cube.
            if (nextWave[i].PaletteIndex != targetPaletteIndex) changedCubes.Add(nextWave[i]);
            nextWave[i].lmd = nextWave[i].ColorScheme;
            nextWave[i].lme = nextWave[i].PaletteIndex;
            nextWave[i].ColorScheme = targetColorScheme;
            nextWave[i].PaletteIndex = targetPaletteIndex;
        }
    }

    void PaintUnreachedCubes(FasterList<CubeEntity> wave)
    {
        // A wave that comes back empty while part of the selection is unvisited means those cubes
        // are not connected to the start, so they are all painted at once.
        if (wave.Count == 0 && visitedCubes.Count < selectedCubes.Count)
        {
            // This reduces selectedCubes to just the unreached cubes.
            selectedCubes.ExceptWith(visitedCubes);
            remainingCubes.FastClear();
            foreach (var cube in selectedCubes)
            {
                cube.GetGroup().ios = true;
                remainingCubes.Add(cube);
                cube.lmd = cube.ColorScheme;
                cube.lme = cube.PaletteIndex;
                cube.ColorScheme = targetColorScheme;
                cube.PaletteIndex = targetPaletteIndex;
            }

            CubeWriter.ApplyCubeColors(remainingCubes);

            // The two unions put both sets back to the full selection, so the count check in
            // AdvanceWave ends the fill on this same tick.
            visitedCubes.UnionWith(selectedCubes);
            selectedCubes.UnionWith(visitedCubes);
        }
    }

    void CollectNeighbours(CubeEntity cube, FasterList<CubeEntity> result)
    {
        var groups = cube.GetGroup().neighbours();
        for (var i = 0; i < groups.Count; i++)
        {
            var group = groups[i];
            // Contains drops a cube that several wave cubes share as a neighbour, and the ios
            // check skips groups that were already reached.
            if (!result.Contains(group.iow()) && !group.ios) result.Add(group.iow());
        }
    }

    /// <summary>
    /// Runs the same breadth-first expansion without painting and counts the waves, including the
    /// start cube's. For example, a chain of three connected cubes started from one end gives 1,
    /// then 2, then 3 steps. If a wave comes back empty early, the remaining selection is counted
    /// as one more step.
    /// </summary>
    int CountSteps(CubeEntity startCube)
    {
        nextWave.FastClear();
        currentWave.FastClear();
        currentWave.Add(startCube);
        startCube.GetGroup().ios = true;
        visitedCubes.Add(startCube);

        var steps = 1;
        while (visitedCubes.Count < selectedCubes.Count)
        {
            for (var i = 0; i < currentWave.Count; i++)
                CollectNeighbours(currentWave[i], nextWave);
            for (var i = 0; i < nextWave.Count; i++)
            {
                nextWave[i].GetGroup().ios = true;
                visitedCubes.Add(nextWave[i]);
            }

            currentWave.FastClear();
            currentWave.AddRange(nextWave);
            nextWave.FastClear();
            if (currentWave.Count == 0 && visitedCubes.Count < selectedCubes.Count) visitedCubes.UnionWith(selectedCubes);
            ++steps;
        }

        foreach (var cube in visitedCubes)
            cube.GetGroup().ios = false;
        visitedCubes.Clear();
        currentWave.FastClear();
        nextWave.FastClear();
        return steps;
    }

    /// <summary>
    /// The starting value of onCompleted, so the callback chain can be invoked without a null
    /// check.
    /// </summary>
    static void NoOp()
    {
    }
}
