/*
 * Reads one value from an XML config file, and handles a platoon-leave answer. WithRequest must be
 * called before Execute, which either resets the avatar and reloads it for the current user or
 * passes the request on.
 */
using System.IO;
using System.Xml;
using Svelto.Command;
using Svelto.IoC;

internal static class XmlConfigReader
{
    public static bool ConfigFileExists()
    {
        return File.Exists(StringLookup.Lookup(1458803695));
    }

    public static bool TryGetConfigValue(string key, out string value)
    {
        if (!ConfigFileExists())
        {
            Utility.Console.LogError(StringLookup.Lookup(1458803657));
            value = null;
            return false;
        }

        XmlDocument document = new XmlDocument();
        // With no resolver, the document does not fetch external DTDs or entities while loading.
        document.XmlResolver = null;
        document.Load(StringLookup.Lookup(1458803695));
        string section = document.SelectSingleNode(StringLookup.Lookup(1458803553)).InnerText;
        // The section name read from the file is spliced into the query, so the matched nodes
        // depend on the file's content.
        XmlNodeList nodes = document.SelectNodes(StringLookup.Lookup(1458803530) + section + StringLookup.Lookup(1458803387));
        foreach (XmlNode node in nodes)
        {
            if (node.Attributes[StringLookup.Lookup(1458747110)].Value == key)
            {
                value = node.InnerText;
                // The first node whose attribute equals key decides the result; an empty value
                // reports false even though a match was found.
                return !string.IsNullOrEmpty(value);
            }
        }

        value = null;
        return false;
    }
}

internal sealed class LeavePlatoonCommand : ICommand
{
    private FlagCountMessage _request;

    [Inject]
    internal LocalAvatarPresenter PlatoonSession { private get; set; }

    [Inject]
    internal ImageLoader Popups { private get; set; }

    public ICommand WithRequest(FlagCountMessage request)
    {
        _request = request;
        return this;
    }

    public void Execute()
    {
        if (_request.IsEnabled)
        {
            PlatoonSession.ApplyDefaultTexture();
            Popups.StartLoadImage(ClanAction.None, AvatarUtilities.GetCurrentUsername());
        }
        else
        {
            PlatoonSession.OnAnswerReceived(_request);
        }
    }
}
