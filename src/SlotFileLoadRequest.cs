/*
 * Looks up a stored timestamp for a slot identifier. The first request fills a shared client cache
 * from the user file, and the answer is then taken from that cache. The slot comes from Inject and
 * the answer handlers from SetAnswer, so both should be set before Execute.
 */
using Svelto.ServiceLayer;
using System;
using System.IO;

internal sealed class SlotFileLoadRequest : ServiceRequestBase6, IServiceRequest<SlotRequest>, IAnswerOnComplete<uint>
{
    public SlotFileLoadRequest()
    {
        serviceBehaviour = new ServiceBehaviour(ServiceName.OperationsTimestampService, ServiceAction.LoadOperationTimestamp.ToString());
    }

    public void Inject(SlotRequest uSIContext)
    {
        _uniqueSlotIdentifierContext = uSIContext;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<uint> answer)
    {
        _answer = answer;
        return this;
    }

    public void Execute()
    {
        // The file is read only while the cache is empty, and later requests use the cached
        // values.
        if (ClientCache.slotIdentifiers.Count == 0)
        {
            var path = UserFileNaming.GetUserFileName();

            if (File.Exists(path))
            {
                try
                {
                    string[] records = File.ReadAllLines(path);

                    for (int i = 0; i < records.Length; i++)
                    {
                        // Each line holds two parts split by ':'. For example, "12_34:500" maps
                        // identifier (12, 34) to timestamp 500.
                        var entry = records[i].Split(':');

                        var identifierStrings = entry[0].Split('_');

                        var uniqueSlotIdentifier = new UniqueSlotIdentifier(Convert.ToUInt32(identifierStrings[0]), Convert.ToUInt32(identifierStrings[1]));

                        uint timestamp;

                        // A timestamp that does not parse skips that line and leaves the rest of
                        // the file untouched.
                        if (uint.TryParse(entry[1], out timestamp))
                        {
                            ClientCache.slotIdentifiers[uniqueSlotIdentifier] = timestamp;
                        }
                    }
                }
                catch (Exception exception)
                {
                    Logger.Log(LogSystem.IO, "Exception thrown while loading file:" + exception, null, null);
                    File.Delete(path);
                }
            }
        }

        // Succeed takes priority, and an identifier with no stored entry is answered with 0.
        // Failed is called only when no succeed handler is set.
        if (_answer != null && _answer.succeed != null)
        {
            uint timestamp;
            if (ClientCache.slotIdentifiers.TryGetValue(_uniqueSlotIdentifierContext.uniqueSlotIdentifier, out timestamp))
            {
                _answer.succeed(timestamp);
            }
            else
            {
                _answer.succeed(0);
            }
        }
        else if (_answer != null && _answer.failed != null)
        {
            _answer.failed(serviceBehaviour);
        }
    }

    //args
    SlotRequest _uniqueSlotIdentifierContext;

    //Response
    IServiceAnswer<uint> _answer;

    ServiceBehaviour serviceBehaviour;
}
