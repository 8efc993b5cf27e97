/*
 * Base for chat requests sent with priority -1 and no retries. Each request is built as an
 * operation request carrying only the subclass's operation code and is executed by subscribing a
 * registration with the chat singleton.
 */
using ExitGames.Client.Photon;

internal abstract class PhotonRequestBase : PhotonCommandBase {
	public PhotonRequestBase(string a, string b, int c) : base(a, b, c) {
		ServerErrorState.SetAlternativeBehaviour(() => { }, StringLookup.Lookup(1458747609));
	}

	protected override short Priority() {
		return -1;
	}

	protected override byte RetryCount() {
		return 0;
	}

	public override void Execute() {
		ChatSingleton.GetInstance().Subscribe(new ServiceRegistration(this));
	}

	protected override OperationRequest CreateOperationRequest() {
		return new OperationRequest { OperationCode = GetOperationCode() };
	}
}
