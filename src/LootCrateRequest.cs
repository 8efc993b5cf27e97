/*
 * Sends operation code 80 with no parameters and turns the reply into a CrateFilter: when response
 * key 85 holds true, keys 86 and 87 become the two crate categories; otherwise the filter carries
 * only false.
 */
using ExitGames.Client.Photon;
using Loot;

internal sealed class LootCrateRequest : ServiceRequestBase9<CrateFilter>, InventoryRequest, Svelto.ServiceLayer.IAnswerOnComplete<CrateFilter>, Svelto.ServiceLayer.IServiceRequest
{
    public LootCrateRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458807712), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 80;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        byte operationCode = this.GetOperationCode();

        return new OperationRequest
        {
            OperationCode = operationCode
        };
    }

    protected override CrateFilter ParseResponse(OperationResponse response)
    {
        // Key 85 must hold a boxed bool, and on true keys 86 and 87 boxed ints; the unboxing casts
        // throw on anything else.
        object obj = response[85];
        bool hitStatus = (bool)obj;
        if (hitStatus)
        {
            CrateCategory item = (CrateCategory)((int)response[86]);
            CrateCategory item2 = (CrateCategory)((int)response[87]);

            return new CrateFilter(true, item, item2);
        }
        return new CrateFilter(false);
    }
}
