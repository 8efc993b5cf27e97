/*
 * Photon service request that uploads a byte array as an image: Inject stores the bytes, and
 * CreateOperationRequest sends them under parameter 131 with the JPEG format under 132, using
 * operation code 112.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

sealed class UploadImageRequest : QuitOnErrorCommand, IUploadPayload, IServiceRequest<byte[]>, IAnswerOnComplete
{
	byte[] _data;

	public UploadImageRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458814310), 0)
	{
	}
    /// <summary>
    /// Must run before the request is built; otherwise parameter 131 carries null.
    /// </summary>
    public void Inject(byte[] data)
    {
        _data = data;
    }

	protected override OperationRequest CreateOperationRequest()
	{
        var parameters = new System.Collections.Generic.Dictionary<byte, object>
		{
              { 131, _data }
            , { 132, ImageFormats.Jpg }
        };

        return new OperationRequest() { Parameters = parameters };
	}

	public override void HandleResponse(OperationResponse operationResponse)
	{
		base.HandleResponse(operationResponse);
	}

	protected override byte GetOperationCode()
	{
		return 112;
	}
}
