/*
 * Spreads a damage budget breadth-first through connected cubes and records the health each
 * touched cube would be left with. CalculateCosts works out the budget and hands back the shared
 * results dictionary. Propagate runs the search in Spread, where BreakCube and CalculatePieces
 * decide each cube's loss. BuildResultList turns the recorded values into events. The queue and
 * sets are reused and cleared at each Propagate.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class PowerFlowSolver
{
	/// <summary>
	/// BFS frontier; visited keeps a cube from being queued twice.
	/// </summary>
	Queue<CubeEntity> queue = new Queue<CubeEntity>(100); //direct BFS
	/// <summary>
	/// Cubes already broken in this run or needing no breaking.
	/// </summary>
	HashSet<CubeEntity> processed = new HashSet<CubeEntity>();
	HashSet<CubeEntity> visited = new HashSet<CubeEntity>();

	Dictionary<CubeEntity, int> results = new Dictionary<CubeEntity, int>(100);

	FasterList<int> shuffledIndices = new FasterList<int>(12);
	
	public PowerFlowSolver()
	{
	}

    [Svelto.IoC.Inject]
    public CubeCatalog CubeRegistry
    {
        private get;
        set;
    }

    /// <summary>
    /// Returns the budget used. This can end above totalEffectCost when a protonium cube's cost
    /// rounds up. An indestructible start cube returns 0 and records nothing.
    /// </summary>
    internal int Propagate(CubeEntity col, int totalEffectCost, float halveAmount, ref Dictionary<CubeEntity, int> potentialBreakages)
    {
        // do not propagate through these cubes
        if (CubeRegistry.GetCubeIndestructibleFlag(col.GetCubeData().cubeType.ID))
        {
            return 0;
        }

        int totalDestroyed = 0;

        processed.Clear();
        queue.Clear();
        visited.Clear();
        queue.Enqueue(col);
        visited.Add(col);
        Spread(totalEffectCost, ref totalDestroyed, ref potentialBreakages, halveAmount);

        return totalDestroyed;
    }

    /// <summary>
    /// Example: endsPerCube 2, three emitters, rmAmount 0.5 and rmPerEnd 1.5 give 4.5, rounded up
    /// to a budget of 5. The returned dictionary is the solver's own field and is cleared on the
    /// next call.
    /// </summary>
    internal Dictionary<CubeEntity, int> CalculateCosts(CubeEntity col, float rmPerEnd, int numberOfEmittersDestroyed, float endsPerCube, float rmAmount, float startingEndChance)
    {
        results.Clear();
        int cost = Mathf.CeilToInt(endsPerCube * numberOfEmittersDestroyed * rmAmount * rmPerEnd);

        Propagate(col, cost, startingEndChance, ref results);
        return results;
    }

    /// <summary>
    /// Returns false when the budget runs out and true when the queue empties; Propagate ignores
    /// the result.
    /// </summary>
    private bool Spread(int pieceBudget, ref int pieceCount, ref Dictionary<CubeEntity, int> potentialBreakages, float halveAmount)
    {
        while (queue.Count > 0)
        {
            if (pieceCount >= pieceBudget)
            {
                return false;
            }

            CubeEntity cubeData = queue.Dequeue();
            // Cubes whose Emitting already reaches their health, or whose recorded health is zero
            // or less, lose nothing more but still pass the spread on to their neighbours.
            if (cubeData.Emitting >= cubeData.currentHealth || (potentialBreakages.ContainsKey(cubeData) && potentialBreakages[cubeData] <= 0))
            {
                processed.Add(cubeData);
            }

            if (!processed.Contains(cubeData))
            {
                BreakCube(cubeData, pieceBudget, ref pieceCount, ref potentialBreakages, halveAmount);
                processed.Add(cubeData);
                if (pieceCount >= pieceBudget)
                {
                    return false;
                }
            }
            
            FasterList<CubeGroup> individualCubes = cubeData.GetGroup().neighbours();

            shuffledIndices.FastClear();
	        for(int cou=0;cou<individualCubes.Count;++cou){
		        shuffledIndices.Add(cou);
	        }
	        
	        // Shuffling changes which neighbours are queued first, so the budget runs out along a
	        // random frontier.
	        TransformUtility.Shuffle(shuffledIndices);
	        
            CubeEntity adjacentCubeData;
            for (int index = 0; index < shuffledIndices.Count; index++)
            {
                // try to grab adjacent neighbour
                adjacentCubeData = individualCubes[shuffledIndices[index]].iow();
                // Indestructible neighbours are marked visited and never queued, so the spread
                // cannot pass through them.
                if (CubeRegistry.GetCubeIndestructibleFlag(adjacentCubeData.GetCubeData().cubeType.ID))
                {
                    visited.Add(adjacentCubeData);
                }

                if (!visited.Contains(adjacentCubeData))
                {
                    visited.Add(adjacentCubeData);
                    queue.Enqueue(adjacentCubeData);
                }
            }
        }
        return true;
    }
    
    internal void BuildResultList(int serverLocalID, Dictionary<CubeEntity, int> destroyedCubeCounts, ref List<CubeSegment> events)
    {
        Dictionary<CubeEntity, int>.Enumerator enumerator = destroyedCubeCounts.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<CubeEntity, int> destroyPair = enumerator.Current;
            CubeSegment ev = CubeResultFactory.Create(serverLocalID, destroyPair.Key, destroyPair.Value);
            events.Add(ev);
        }
    }

    /// <summary>
    /// Starts from the recorded remaining health, or current health for a new cube, and aims to
    /// bring it down to Emitting. Example: health 50, Emitting 10 and 30 budget left give a target
    /// of 40, 30 destroyed, 30 charged and 20 stored.
    /// </summary>
    private void BreakCube(CubeEntity cubeData, int pieceBudget, ref int pieceCount, ref Dictionary<CubeEntity, int> broken, float halveAmount)
    {
        int cubeHealth = cubeData.currentHealth;
        int allowedPieces = pieceBudget - pieceCount;
        int numberUponBreaking;
        if (!broken.TryGetValue(cubeData, out numberUponBreaking))
        {
            numberUponBreaking = cubeHealth;
        }

        int targetBreak = numberUponBreaking - cubeData.Emitting;
        int p = 0;
        int amount = 0;

        CalculatePieces(targetBreak, allowedPieces, ref p, ref amount, cubeData, halveAmount);
        pieceCount += amount;
        broken[cubeData] = numberUponBreaking - p;
    }

    /// <summary>
    /// Protonium cubes with a positive stacking value lose at most ceil(allowed × stacking) pieces
    /// and are charged the lost pieces divided by stacking, rounded up. With 30 allowed and 0.5, 15
    /// are lost for 30 charged. Other cubes cost one per piece.
    /// </summary>
    private void CalculatePieces(int requiredPieces, int allowedPieces, ref int destroyedPieces, ref int calculatedPieces, CubeEntity cube, float stacking)
    {
        if (cube.GetCubeData().protoniumCube && stacking > 0)
        {
            destroyedPieces = Mathf.Min(requiredPieces, Mathf.CeilToInt(allowedPieces * stacking));
            calculatedPieces = Mathf.CeilToInt(destroyedPieces / stacking);
        }
        else
        {
            destroyedPieces = Mathf.Min(requiredPieces, allowedPieces);
            calculatedPieces = destroyedPieces;
        }
    }
}
