/*
 * Sends a log entry to the server as operation 6, with the entry's source under parameter 9 and
 * its timestamp under parameter 8. `Inject` must be called before the request is built, since
 * `CreateOperationRequest` reads the stored entry.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class LoginRequest : ServerActionCommand, ILoginRequest, IServiceRequest<LogEntry>, IServiceRequest
{
    private LogEntry entry;

    public LoginRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458747007), 0)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 6;
    }

    public void Inject(LogEntry logEntry)
    {
        this.entry = logEntry;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = this.GetOperationCode();
        Dictionary<byte, object> parameters;
        Dictionary<byte, object> values = new Dictionary<byte, object>();
        values.Add((byte)(9), this.entry.Source);
        // The timestamp is sent as text, formatted with a looked-up format string.
        values.Add((byte)(8), this.entry.Timestamp.ToString(StringLookup.Lookup(1458746963)));
        parameters = values;
        request.Parameters = parameters;
        return request;
    }
}
