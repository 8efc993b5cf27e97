/*
 * Sends an item search filter as serialized bytes under parameter key 92 and reads two byte arrays
 * from the response into a ListResult. Inject must be called before the request is built, because
 * CreateOperationRequest reads the stored filter.
 */
#region Using Directives

using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

#endregion

sealed class DataBlobRequest : ServiceRequestBase9<ListResult>, IDataBlobRequest, IServiceRequest<ItemSearchFilter>, IAnswerOnComplete<ListResult>, IServiceRequest
{
    public DataBlobRequest() : base(StringLookup.Lookup(1458724175), StringLookup.Lookup(1458809314), 0)
    {
    }

    public void Inject(ItemSearchFilter searchFilter)
    {
        filter = new ItemSearchFilter(searchFilter);
    }

    protected override byte GetOperationCode()
    {
        return 86;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.Parameters = new Dictionary<byte, object>();
        request.Parameters[92] = filter.ToBytes();

        request.OperationCode = GetOperationCode();

        return request;
    }

    protected override ListResult ParseResponse(OperationResponse response)
    {
        byte[] firstBlob = response.Parameters[93] as byte[];
        byte[] secondBlob = response.Parameters[76] as byte[];

        // The arguments are in reverse key order: the blob under key 76 goes first, then the one
        // under key 93.
        return new ListResult(secondBlob, firstBlob);
    }

    ItemSearchFilter filter;
}
