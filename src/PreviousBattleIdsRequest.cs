/*
 * Requests a pair of uint values and caches them in GlobalState. If SelectedSlot and
 * SelectedCharacter are both already set, Execute passes them to the success callback and makes no
 * network call. Otherwise it sends Photon operation 57 with no parameters. ParseResponse then
 * reads two numbers from the string-keyed dictionary in response parameter 1, stores them in
 * GlobalState and returns them as [slot, character]. isDone becomes true on either path.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal sealed class PreviousBattleIdsRequest : ServiceRequestBase9<uint[]>, IPhotonRequest6
{
    private uint m_inStreak;
    private uint m_inResults;
    private bool m_done;

    public PreviousBattleIdsRequest() : base(StringLookup.Lookup(1458756945), StringLookup.Lookup(1458809879), 0)
    { }

    protected override byte GetOperationCode()
    {
        return 57;
    }

    public bool isDone
    {
        get
        {
            return m_done;
        }
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest opRequest = new OperationRequest()
        {
                Parameters = new Dictionary<byte, object>(),
                OperationCode = GetOperationCode()
        };

        return opRequest;
    }

    public override void Execute()
    {
        if (GlobalState.SelectedSlot.HasValue && GlobalState.SelectedCharacter.HasValue)
        {
            m_done = true;
            // The cached path still sets m_done even when no answer or success callback is
            // attached.
            if (GetAnswer() != null && GetAnswer().succeed != null)
            {
                GetAnswer().succeed(new uint[2] { GlobalState.SelectedSlot.Value, GlobalState.SelectedCharacter.Value });
            }

            return;
        }
        base.Execute();
    }

    protected override uint[] ParseResponse(OperationResponse response)
    {
        m_done = true;
        // Throws if parameter 1 or either key is missing, or if the stored object is not this
        // dictionary type. Convert.ToUInt32 throws OverflowException for negative values.
        Dictionary<string, object> dict = (Dictionary<string, object>) response.Parameters[1];
        m_inStreak = System.Convert.ToUInt32(dict[StringLookup.Lookup(1458809966)]);
        m_inResults = System.Convert.ToUInt32(dict[StringLookup.Lookup(1458809928)]);
        GlobalState.SelectedSlot = m_inStreak;
        GlobalState.SelectedCharacter = m_inResults;

        uint[] result = new uint[2] { m_inStreak, m_inResults };

        return result;
    }
}
