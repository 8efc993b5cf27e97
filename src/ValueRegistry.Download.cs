using System;
using System.Collections;
using System.Collections.Generic;
using RoboCraft.MiniJSON;
using UnityEngine.Networking;

static partial class ValueRegistry
{
  /// <summary>
  /// The address of the configuration. The setting GAME_SERVER_HOST, when set, puts it on that host
  /// (this machine, for the start) in place of the one that the code names.
  /// </summary>
  static string ConfigUrl()
  {
    string server = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
    if (string.IsNullOrEmpty(server))
      return host;

    Uri uri;
    if (Uri.TryCreate(host, UriKind.Absolute, out uri))
      return new UriBuilder(uri) { Host = server }.Uri.ToString();
    return "http://" + server + "/";
  }

  private sealed partial class WebRequestIterator
  {
    /// <summary>
    /// Downloads the configuration, a JSON object of the services' addresses, and keeps it in URLs.
    /// A failed download is logged and leaves URLs as it was, so lookups fall back to releaseURLs;
    /// onComplete runs either way.
    /// </summary>
    public bool MoveNext()
    {
      switch (state)
      {
        case 0:
          requestUrl = ConfigUrl();
          try
          {
            request = UnityWebRequest.Get(requestUrl);
            current = request.SendWebRequest();
          }
          catch (Exception e)
          {
            error = e;
            return Finish();
          }
          state = 1;
          return true;
        case 1:
          if (!request.isDone)
            return true;
          if (request.error != null)
            error = new Exception(request.error);
          else
            responseText = request.downloadHandler.text;
          DisposeRequest();
          return Finish();
        default:
          return false;
      }
    }

    bool Finish()
    {
      state = -1;
      if (error != null)
        Logger.srx(requestUrl + ": " + error.Message, null, null, null);
      else
        URLs = Json.Deserialize(responseText) as Dictionary<string, object>;
      onComplete();
      return false;
    }
  }
}
