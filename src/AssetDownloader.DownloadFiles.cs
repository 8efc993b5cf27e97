using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// The download pass. The server address is a text list, one file name a line; each file lies
/// beside the list. A file already in the cache folder is read from there, any other is
/// downloaded and kept; each texture goes to the callback. Cached files that the list no longer
/// names are deleted at the end. A list that fails to download leaves the cache as it is.
/// </summary>
internal sealed partial class AssetDownloader
{
    private IEnumerator DownloadFiles()
    {
        WWW list = new WWW(_serverUrl);
        yield return list;
        if (!string.IsNullOrEmpty(list.error))
        {
            Utility.Console.LogWarning(_serverUrl + " " + list.error);
            yield break;
        }

        string folder = GetLocalPath();
        Directory.CreateDirectory(folder);
        string baseUrl = _serverUrl.Substring(0, _serverUrl.LastIndexOf('/') + 1);
        foreach (string line in list.text.Split('\n'))
        {
            string fileName = line.Trim();
            if (fileName.Length == 0 || _fileList.Contains(fileName))
            {
                continue;
            }
            _fileList.Add(fileName);
            string localFile = Path.Combine(folder, fileName);
            if (File.Exists(localFile))
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(localFile));
                _onAssetReady(ResourceCallback.Cached, new CachedTexture(texture, fileName));
                continue;
            }
            WWW file = new WWW(baseUrl + fileName);
            yield return file;
            if (string.IsNullOrEmpty(file.error))
            {
                File.WriteAllBytes(localFile, file.bytes);
                _onAssetReady(ResourceCallback.Downloaded, new CachedTexture(file.texture, fileName));
            }
        }
        DeleteUnlistedFiles(Directory.GetFiles(folder));
    }
}
