using System.Collections;
using UnityEngine;

internal sealed partial class TextureLoadRequest
{
    /// <summary>
    /// Loads a texture that isn't cached from the address its key gives, caches it under its kind
    /// and key, and answers with it; a load that fails, or gives no image, is reported through
    /// setFailed.
    /// </summary>
    IEnumerator LoadTextureRoutine(ClanAction source, string key)
    {
        WWW www = new WWW(key);
        while (!www.isDone)
        {
            yield return null;
        }
        Texture2D texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
        if (texture == null)
        {
            setFailed(string.IsNullOrEmpty(www.error) ? key : www.error);
            yield break;
        }
        SessionCache.sessionState.Store(source, key, texture);
        setAnswer(texture);
    }
}
