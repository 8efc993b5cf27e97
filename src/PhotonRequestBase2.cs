using Svelto.ServiceLayer;

/// <summary>
/// Root of the Photon operations: holds the answer that a typed request reports its result to.
/// </summary>
internal abstract class PhotonRequestBase2
{
	protected IServiceFailedAnswer annl;
}
