using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// The loading of the spectator hints. The hints source is a text list, one hint a line: the URL of
/// the hint's image, a tab, and the hint's text. The list is kept in the hints directory under its
/// file name; when the downloaded list differs from the kept one, the old files go and the new list
/// is kept. Each hint's image is then downloaded and the hint added; a line without a tab, or an
/// image that fails to download, is skipped.
/// </summary>
internal sealed partial class SpectatorHintController
{
    private IEnumerator LoadHints()
    {
        WWW list = new WWW(_hintsUrl);
        yield return list;
        if (!string.IsNullOrEmpty(list.error))
        {
            Utility.Console.LogWarning(_hintsUrl + " " + list.error);
            yield break;
        }

        string contents = list.text;
        string fileName = Path.GetFileName(_hintsUrl);
        if (!IsHintFileUnchanged(fileName, contents))
        {
            if (Directory.Exists(GetHintsDirectory()))
            {
                DeleteHintFiles();
            }
            SaveHintFile(fileName, contents);
        }

        foreach (string line in contents.Split('\n'))
        {
            int tab = line.IndexOf('\t');
            if (tab < 0)
            {
                continue;
            }
            WWW image = new WWW(line.Substring(0, tab).Trim());
            yield return image;
            if (string.IsNullOrEmpty(image.error))
            {
                AddHint(image.texture, line.Substring(tab + 1).Trim());
            }
        }
    }
}
