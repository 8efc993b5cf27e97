/*
 * Sends an operation request with no parameters and turns the reply into a CubeRarityData per cube
 * id. The same object also serves as a task: Then registers callbacks, and Complete marks it done,
 * sets progress to 1 and invokes those callbacks with true. Both the cached branch of Execute and
 * the end of ParseResponse reach Complete, so callers registered through Then are notified on
 * either path.
 */
using System.Collections.Generic;
using System.Diagnostics;
using ExitGames.Client.Photon;
using Svelto.DataStructures;

/// <summary>
/// Loads the cube rarity table once, caches it in GlobalState.CubeRarities, and serves later requests from
/// that cache.
/// </summary>
internal sealed class LoadCubeRaritiesRequest : ServiceRequestBase9<ReadOnlyDictionary<uint, CubeRarityData>>, CubeRaritiesRequest, Svelto.Tasks.ITask
{
    public LoadCubeRaritiesRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458808994), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return 79;
    }

    public float GetProgress()
    {
        return this.progress;
    }

    private void SetProgress(float value)
    {
        this.progress = value;
    }

    /// <summary>
    /// Only a null cache starts the network request; otherwise the answer is produced from the
    /// cache within this call.
    /// </summary>
    public override void Execute()
    {
        if (GlobalState.CubeRarities == null)
        {
            base.Execute();
        }
        else
        {
            // The succeed callback is optional, and without it the cached branch only completes
            // the task. Each call wraps the shared cache in a fresh read-only view.
            if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
            {
                this.GetAnswer().succeed(new ReadOnlyDictionary<uint, CubeRarityData>(GlobalState.CubeRarities));
            }

            this.Complete();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float progress;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool done;

    public bool isDone
    {
        get
        {
            return this.done;
        }
    }

    private void SetDone(bool value)
    {
        this.done = value;
    }

    /// <summary>
    /// Callbacks added here fire on every later Complete call; one added after completion is not
    /// invoked retroactively.
    /// </summary>
    public Svelto.Tasks.IAbstractTask Then(System.Action<bool> a)
    {
        this.AddOnComplete(a);
        return this;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {

            Parameters = new Dictionary<byte, object>(),

            OperationCode = this.GetOperationCode()
        };

    }

    /// <summary>
    /// Expects parameter 1 to be a dictionary from hex string ids to hashtables; a missing key or
    /// other type throws before any entry is read.
    /// </summary>
    protected override ReadOnlyDictionary<uint, CubeRarityData> ParseResponse(OperationResponse response)
    {
        var d = new Dictionary<uint, CubeRarityData>();

        Dictionary<string, ExitGames.Client.Photon.Hashtable> hashCubes =
				(Dictionary<string, ExitGames.Client.Photon.Hashtable>)response.Parameters[1];

        foreach (KeyValuePair<string, ExitGames.Client.Photon.Hashtable> keyValuePair in hashCubes)
        {
            uint cubeId;

            // Keys are parsed as hexadecimal under the invariant culture, so "1A" yields cube id
            // 26. A key that does not parse aborts the whole parse.
            if (uint.TryParse(
					keyValuePair.Key, 
					System.Globalization.NumberStyles.HexNumber, 
					System.Globalization.CultureInfo.InvariantCulture, 
					out cubeId) == false)
            {
                throw new System.Exception(StringLookup.Lookup(1458808961));
            }

            var hash = keyValuePair.Value;

            Loot.CubeRarity cubeRarity;

            // Any failure inside this block is replaced by one exception whose message ends with
            // the cube id. That covers a missing field, an unknown rarity string, a failed
            // conversion or a duplicate id such as "1a" beside "1A".
            try
            {
                string strRarity = System.Convert.ToString(hash[StringLookup.Lookup(1458809045)]);

                if (strRarity.Equals(StringLookup.Lookup(1458809024)))
                {
                    cubeRarity = Loot.CubeRarity.Common;
                }
                else if (strRarity.Equals(StringLookup.Lookup(1458808895)))
                {
                    cubeRarity = Loot.CubeRarity.Uncommon;
                }
                else if (strRarity.Equals(StringLookup.Lookup(1458808876)))
                {
                    cubeRarity = Loot.CubeRarity.Rare;
                }
                else if (strRarity.Equals(StringLookup.Lookup(1458808857)))
                {
                    cubeRarity = Loot.CubeRarity.Epic;
                }
                else if (strRarity.Equals(StringLookup.Lookup(1458808850)))
                {
                    cubeRarity = Loot.CubeRarity.Legendary;
                }
                else
                {
                    throw new System.Exception(StringLookup.Lookup(1458808834));
                }
                // Convert.ToUInt32 throws for negative or too-large values, so a negative ammo or
                // damage entry fails the cube rather than wrapping.
                uint maxAmmo = System.Convert.ToUInt32(hash[StringLookup.Lookup(1458808917)]);
                uint dmg = System.Convert.ToUInt32(hash[StringLookup.Lookup(1458808897)]);
                int numBounces = System.Convert.ToInt32(hash[StringLookup.Lookup(1458809761)]);

                bool launchWhenThrown = System.Convert.ToBoolean(hash[StringLookup.Lookup(1458809743)]);
                bool terminateOnImpact = System.Convert.ToBoolean(hash[StringLookup.Lookup(1458809843)]);
                bool huge = System.Convert.ToBoolean(hash[StringLookup.Lookup(1458809829)]);

                string name = System.Convert.ToString(hash[StringLookup.Lookup(1458731675)]);

                var cubeRarityData = new CubeRarityData(
						name,
						cubeRarity, 
						maxAmmo, 
						dmg, 
						numBounces, 
						launchWhenThrown,
						terminateOnImpact,
						huge);
                d.Add(cubeId, cubeRarityData);
            }
            catch
            {
                throw new System.Exception(StringLookup.Lookup(1458809811) + cubeId);
            }
        }

        // The cache is filled only after every entry parsed, so a failure leaves
        // GlobalState.CubeRarities null and the next Execute retries the request.
        GlobalState.CubeRarities = d;
        this.Complete();

        return new ReadOnlyDictionary<uint, CubeRarityData>(GlobalState.CubeRarities);
    }

    private void Complete()
    {
        this.SetDone(true);
        this.SetProgress(1f);

        if (this.onComplete != null)
        {
            this.onComplete(true);
        }
    }

    /// <summary>
    /// Adds the callback with a compare-and-swap loop: if another thread changed onComplete between
    /// the read and the swap, the loop rereads and combines again, so no concurrent registration is
    /// lost.
    /// </summary>
    private void AddOnComplete(System.Action<bool> value)
    {
        var a = this.onComplete;
        System.Action<bool> a2;
        do
        {
            a2 = a;
            a = System.Threading.Interlocked.CompareExchange(ref onComplete, (System.Action<bool>)System.Delegate.Combine(a2, value), a);
        }
        while ((object)a != (object)a2);
    }

    private void RemoveOnComplete(System.Action<bool> value)
    {
        var a = this.onComplete;
        System.Action<bool> a2;
        do
        {
            a2 = a;
            a = System.Threading.Interlocked.CompareExchange(ref onComplete, (System.Action<bool>)System.Delegate.Remove(a2, value), a);
        }
        while ((object)a != (object)a2);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Action<bool> onComplete;
}
