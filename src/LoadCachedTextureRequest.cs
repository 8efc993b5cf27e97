/*
 * Fetches a texture by path. It serves the texture from ClientCache.textureCache when present;
 * otherwise it decodes the file on disk and caches it. Inject must run before Execute. SetAnswer
 * must run before it too, because the disk and failure paths call answer without checking it.
 */
using Svelto.ServiceLayer;
using System.IO;
using UnityEngine;

internal sealed class LoadCachedTextureRequest : ServiceRequestBase5, IServiceRequest<TextureRequestData>, IAnswerOnComplete<Texture2D>, IServiceRequest
{
  private TextureRequestData requestData;
  private IServiceAnswer<Texture2D> answer;
  private ServiceBehaviour failBehaviour;

  public LoadCachedTextureRequest()
  {
    this.failBehaviour = new ServiceBehaviour(StringLookup.Lookup(1458756945), StringLookup.Lookup(1458804637));
  }

  public void Inject(TextureRequestData a)
  {
    this.requestData = a;
  }

  public IServiceRequest SetAnswer(IServiceAnswer<Texture2D> a)
  {
    this.answer = a;
    return (IServiceRequest) this;
  }

  public void Execute()
  {
    // Ensures the data directory exists on every run, before either branch.
    if (!Directory.Exists(UserFileNaming.GetDataDirectory()))
      Directory.CreateDirectory(UserFileNaming.GetDataDirectory());
    // The cache is keyed by the request path, not by the full disk path that LoadFromDisk builds.
    if (ClientCache.textureCache.ContainsKey(this.requestData.path))
    {
      if (this.answer != null && this.answer.succeed != null)
        this.answer.succeed(ClientCache.textureCache[this.requestData.path]);
    }
    else
      this.LoadFromDisk();
  }

  /// <summary>
  /// A file that doesn't decode fails as a missing one does, and only a decoded texture is cached.
  /// </summary>
  private void LoadFromDisk()
  {
    // The disk path is a fixed prefix plus the request path, resolved through GetDataPath.
    string path = UserFileNaming.GetDataPath(StringLookup.Lookup(1458746763) + this.requestData.path);
    if (File.Exists(path))
    {
      byte[] data = File.ReadAllBytes(path);
      Texture2D type = TransformUtility.pfe();
      bool flag = type.LoadImage(data);
      if (!flag)
      {
        this.answer.failed(this.failBehaviour);
        return;
      }
      ClientCache.textureCache.Add(this.requestData.path, type);
      if (!flag || this.answer == null || this.answer.succeed == null)
        return;
      this.answer.succeed(type);
    }
    else
      this.answer.failed(this.failBehaviour);
  }
}
