/*
 * Sends operation code 67 with an empty parameter dictionary and reads the reply into a
 * PromotionResponse, with parameter 124 as the result code and parameter 128 as the message.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;

internal sealed class PromotionRequest : ServiceRequestBase9<PromotionResponse>, RobotRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<PromotionResponse>
{
    public PromotionRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458802891), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 67;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        byte operationCode = this.GetOperationCode();

        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = operationCode
        };
    }

    protected override PromotionResponse ParseResponse(OperationResponse response)
    {
        // Parameter 124 must be a boxed int, cast on to PromotionResultCode without a range check,
        // and 128 a string; a missing key throws from the dictionary indexer.
        int num = (int)((Dictionary<byte, object>)response.Parameters)[124];
        string message = (string)((Dictionary<byte, object>)response.Parameters)[128];

        PromotionResponse promotionResponse;
        promotionResponse = new PromotionResponse();
        promotionResponse.ResultCode = (PromotionResultCode)num;
        promotionResponse.ResultMessage = message;

        return promotionResponse;
    }
}
