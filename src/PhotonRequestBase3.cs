using Svelto.ServiceLayer;
using UnityEngine;

/// <summary>
/// The request of a texture by its address: it answers with the texture, from the cache or once
/// downloaded.
/// </summary>
internal interface PhotonRequestBase3 : IServiceRequest<string>, IAnswerOnComplete<Texture2D>
{
}
