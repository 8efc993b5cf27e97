// Stand-in for ZenFulcrum.EmbeddedBrowser's Browser: no web engine runs here, so a page is never fetched and no load event comes; it keeps the address it was sent to.
using System;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class Browser : MonoBehaviour
    {
        public event Action<JSONNode> onLoad;
        public event Action<JSONNode> onFetchError;
        public event Action<JSONNode> onCertError;

        public string Url { get; private set; }

        public void LoadURL(string url, bool force)
        {
            Url = url;
        }

        public void LoadHTML(string html, string url)
        {
            Url = url;
        }
    }

    public class JSONNode
    {
        public string AsJSON
        {
            get { return "null"; }
        }
    }
}
