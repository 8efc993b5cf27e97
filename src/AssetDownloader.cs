/*
 * Keeps a list of file names and a cache folder path under the app's persistent data directory,
 * and starts its DownloadFiles coroutine through TaskRunner. Download may first switch the server
 * URL to another looked-up value when an XML config file exists; RestartDownload empties the file
 * list before running the same coroutine again. DeleteUnlistedFiles removes files whose names are
 * not in the list. Results are handed out through the callback given to the constructor, as
 * CachedTexture pairs of a texture and a name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

internal sealed partial class AssetDownloader
{
    /// <summary>
    /// The empty delegate is only the field's starting value; the constructor replaces it with its
    /// argument.
    /// </summary>
    private Action<ResourceCallback, CachedTexture> _onAssetReady = delegate { };
    private string _cacheFolder = StringLookup.Lookup(1458761067);
    private List<string> _fileList = new List<string>();
    private string _serverUrl = StringLookup.Lookup(1458761053);

    public AssetDownloader(Action<ResourceCallback, CachedTexture> onAssetReady)
    {
        _onAssetReady = onAssetReady;
    }

    public void Download()
    {
        // The URL is replaced before the coroutine is started, so a run begun here sees the chosen
        // value.
        if (XmlConfigReader.ConfigFileExists())
        {
            _serverUrl = StringLookup.Lookup(1458760862);
        }
        TaskRunner.Instance.Run(new Func<IEnumerator>(DownloadFiles));
    }

    public void RestartDownload()
    {
        // Emptying the list first means names from an earlier run no longer protect files in
        // DeleteUnlistedFiles.
        _fileList.Clear();
        TaskRunner.Instance.Run(new Func<IEnumerator>(DownloadFiles));
    }

    private void DeleteUnlistedFiles(string[] paths)
    {
        for (int i = 0; i < paths.Length; i++)
        {
            string fileName = Path.GetFileName(paths[i]);
            // Only the bare file name is compared, so "cache/a.png" is kept when "a.png" is
            // listed; with an empty list every given path is deleted.
            if (!_fileList.Contains(fileName))
            {
                File.Delete(paths[i]);
            }
        }
    }

    private string GetLocalPath()
    {
        // Plain concatenation adds no separator, so _cacheFolder must carry its own leading one.
        return Application.persistentDataPath + _cacheFolder;
    }

    /// <summary>
    /// Both setters are private and called only from the constructor, so the pair is fixed once
    /// created.
    /// </summary>
    public sealed class CachedTexture
    {
        private Texture2D _texture;
        private string _name;

        public CachedTexture(Texture2D texture, string name)
        {
            SetTexture(texture);
            SetName(name);
        }

        public Texture2D GetTexture()
        {
            return _texture;
        }

        private void SetTexture(Texture2D texture)
        {
            _texture = texture;
        }

        public string GetName()
        {
            return _name;
        }

        private void SetName(string name)
        {
            _name = name;
        }
    }
}
