using System;
using System.Collections.Generic;
using System.IO;
using Svelto.ServiceLayer;

/// <summary>
/// Stores a slot's timestamp in the shared slot cache and rewrites the user file in the
/// "hash_index:timestamp" lines that SlotFileLoadRequest reads; answers with the stored value.
/// </summary>
internal sealed class SaveSlotGenerationRequest : SlotUpdateService, IServiceRequest<SlotReference>, IAnswerOnComplete<uint>
{
    SlotReference _reference;
    IServiceAnswer<uint> _answer;

    public void Inject(SlotReference reference)
    {
        _reference = reference;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<uint> answer)
    {
        _answer = answer;
        return this;
    }

    public void Execute()
    {
        ClientCache.slotIdentifiers[_reference.Slot] = _reference.Generation;
        List<string> lines = new List<string>(ClientCache.slotIdentifiers.Count);
        foreach (KeyValuePair<UniqueSlotIdentifier, uint> entry in ClientCache.slotIdentifiers)
        {
            lines.Add(entry.Key + ":" + entry.Value);
        }
        try
        {
            File.WriteAllLines(UserFileNaming.GetUserFileName(), lines.ToArray());
        }
        catch (Exception exception)
        {
            // The cache keeps the value; only the copy on disk is missing until the next write.
            Logger.Log(LogSystem.IO, "Exception thrown while saving file:" + exception, null, null);
        }
        if (_answer != null && _answer.succeed != null)
        {
            _answer.succeed(_reference.Generation);
        }
    }
}
