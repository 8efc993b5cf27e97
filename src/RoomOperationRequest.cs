/*
 * Sends a Photon operation with code 151, carrying the injected LookupEntry's key, category and
 * enabled flag, and reads a RoomResponse from the reply.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

sealed class RoomOperationRequest : ServiceRequestBase9<RoomResponse>, IRequestSource, IServiceRequest<LookupEntry>,
  IAnswerOnComplete<RoomResponse>, IServiceRequest
{
  public RoomOperationRequest() : base(StringLookup.Lookup(1458716397), StringLookup.Lookup(1458805303), 0)
  {
  }

  protected override byte GetOperationCode()
  {
    return 151;
  }

  /// <summary>
  /// Must be called before CreateOperationRequest, which reads _dependency.
  /// </summary>
  public void Inject(LookupEntry dependency)
  {
    _dependency = dependency;
  }

  protected override OperationRequest CreateOperationRequest()
  {
    var request = new OperationRequest();
    request.OperationCode = GetOperationCode();

    var parameters = new Dictionary<byte, object>();
    parameters[185] = _dependency.Key;
    parameters[186] = _dependency.Category;
    parameters[187] = _dependency.IsEnabled;
    request.Parameters = parameters;

    return request;
  }

  protected override RoomResponse ParseResponse(OperationResponse response)
  {
    // The explicit cast throws InvalidCastException if parameter 168 holds another type.
    var result = (RoomResponse)response[168];
    return result;
  }

  LookupEntry _dependency;
}
