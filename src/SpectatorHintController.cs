/*
 * Holds texture-and-text hints and shows a random one through a SpectatorHintView. The constructor
 * picks the hint URL according to whether the target is multiplayer, and after injection LoadHints
 * runs on the TaskRunner. The remaining helpers save hint files under the application data path,
 * compare stored contents with new text, and delete the cached files. SetHintView must be called
 * before ShowRandomHint once hints exist.
 */
using System.Collections.Generic;
using System.IO;
using Simulation;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

internal sealed partial class SpectatorHintController : IInitialize
{
    private readonly string _hintsUrl;
    private List<TextureEntry> _hints;
    private SpectatorHintView _hintView;

    public SpectatorHintController()
    {
        string url;
        if (WorldSwitchController.IsMultiplayerTarget())
        {
            url = StringLookup.Lookup(1458827009);
        }
        else
        {
            url = StringLookup.Lookup(1458827114);
        }
        _hintsUrl = url;
        _hints = new List<TextureEntry>();
    }

    public void SetHintView(SpectatorHintView hintView)
    {
        _hintView = hintView;
    }

    void IInitialize.OnDependenciesInjected()
    {
        TaskRunner.Instance.Run(LoadHints);
    }

    public void ShowRandomHint()
    {
        PickRandomHint();
    }

    private void PickRandomHint()
    {
        // With no hints loaded nothing is shown; the integer Random.Range excludes its upper
        // bound, so the index stays within 0 to Count minus 1.
        if (_hints.Count > 0)
        {
            _hintView.SetCurrentHint(_hints[Random.Range(0, _hints.Count)]);
        }
    }

    private void SaveHintFile(string fileName, string contents)
    {
        string directory = GetHintsDirectory();
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
        // The path is built the same way as in IsHintFileUnchanged, so a saved file is found by
        // that check.
        File.WriteAllText(directory + StringLookup.Lookup(1458746763) + fileName, contents);
    }

    private void DeleteHintFiles()
    {
        // Deletes only files directly inside the directory; DirectoryInfo.GetFiles throws if the
        // directory does not exist.
        DirectoryInfo directory = new DirectoryInfo(GetHintsDirectory());
        foreach (FileInfo file in directory.GetFiles())
        {
            file.Delete();
        }
    }

    /// <summary>
    /// Returns false when the directory or file is absent, so a missing cache counts as changed.
    /// </summary>
    private bool IsHintFileUnchanged(string fileName, string contents)
    {
        if (Directory.Exists(GetHintsDirectory()) && File.Exists(GetHintsDirectory() + StringLookup.Lookup(1458746763) + fileName))
        {
            string stored = File.ReadAllText(GetHintsDirectory() + StringLookup.Lookup(1458746763) + fileName);
            return stored == contents;
        }
        return false;
    }

    private string GetHintsDirectory()
    {
        return Application.dataPath + StringLookup.Lookup(1458827094);
    }

    private void AddHint(Texture2D texture, string text)
    {
        _hints.Add(new TextureEntry(texture, text));
    }
}
