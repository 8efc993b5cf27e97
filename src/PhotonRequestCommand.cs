/*
 * Base for Photon operations whose Execute subscribes a ServiceRegistration wrapping the command
 * on the chat singleton. The built request carries only the operation code.
 */
using System;

abstract class PhotonRequestCommand<T0> : PhotonOperation<T0>
{
    public PhotonRequestCommand(string serviceName, string url, int caCertificateHash) : base(serviceName, url, caCertificateHash)
    {
        // Registers an empty alternative server-error behaviour under a looked-up string at
        // construction.
        ServerErrorState.SetAlternativeBehaviour(() => {}, StringLookup.Lookup(1458747609));
    }

    protected override short GetServerErrorCode ()
    {
        return -1;
    }
    
    protected override byte GetParameterKey()
    {
        return 0;
    }

    public override void Execute()
    {
        ChatSingleton.GetInstance().Subscribe(new ServiceRegistration(this));
    }

    protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
    {
		return new ExitGames.Client.Photon.OperationRequest()
		{
			OperationCode = GetOperationCode()
		};
    }
}
