/*
 * Resolves typed values by string key from the URLs table, falling back to the fixed releaseURLs
 * table, and logs through Logger.srx on each fallback. DownloadRoutine hands back a
 * WebRequestIterator that carries a completion callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.Networking;

static partial class ValueRegistry
{
  static string host = StringLookup.Lookup(1458749179);

  /// <summary>
  /// Null as declared. While it stays null, every TryResolve call logs a stack trace and reads
  /// releaseURLs instead.
  /// </summary>
  static Dictionary<string, object> URLs = null;

  static readonly Dictionary<string, object> releaseURLs = new Dictionary<string, object>
  {
    {StringLookup.Lookup(1458748980), StringLookup.Lookup(1458748959)},
    {StringLookup.Lookup(1458749037), StringLookup.Lookup(1458749014)},
    {StringLookup.Lookup(1458747748), StringLookup.Lookup(1458749862)},
    {StringLookup.Lookup(1458749938), StringLookup.Lookup(1458749907)},
    {StringLookup.Lookup(1458749729), StringLookup.Lookup(1458749705)},
    {StringLookup.Lookup(1458749796), StringLookup.Lookup(1458749625)},
    {StringLookup.Lookup(1458749581), StringLookup.Lookup(1458749682)},
    {StringLookup.Lookup(1458749634), StringLookup.Lookup(1458749480)},
    {StringLookup.Lookup(1458749450), StringLookup.Lookup(1458749558)},
    {StringLookup.Lookup(1458736884), StringLookup.Lookup(1458749512)},
    {StringLookup.Lookup(1458750382), StringLookup.Lookup(1458750353)},
    {StringLookup.Lookup(1458750453), StringLookup.Lookup(1458750411)},
    {StringLookup.Lookup(1458750402), StringLookup.Lookup(1458750263)},
    {StringLookup.Lookup(1458750323), StringLookup.Lookup(1458750296)},
    {StringLookup.Lookup(1458750114), StringLookup.Lookup(1458750103)},
    {StringLookup.Lookup(1458750174), StringLookup.Lookup(1458750009)},
  };

  /// <summary>
  /// A key found in the active table with a value of the wrong type throws. A key found only in
  /// releaseURLs is logged and cast without a type check. A key missing from both is logged and
  /// returns false with default(T).
  /// </summary>
  public static bool TryResolve<T>(string key, out T value)
  {
    var urls = URLs;

    if (urls == null)
    {
      Logger.srx(StringLookup.Lookup(1458750002), System.Environment.StackTrace, null, null);

      urls = releaseURLs;
    }

    object valueAsObject;
    if (urls.TryGetValue(key, out valueAsObject))
    {
      // An `is` test is false for a null value, so a key stored with null also reaches the throw
      // below.
      if (valueAsObject is T)
      {
        value = (T) valueAsObject;
        return true;
      }

      throw new Exception(StringLookup.Lookup(1458750072) + key + StringLookup.Lookup(1458736496));
    }

    if (releaseURLs.TryGetValue(key, out valueAsObject))
    {
      Logger.srx(StringLookup.Lookup(1458750031) + key + StringLookup.Lookup(1458736496), null, null, null);

      // An unchecked cast, so a type mismatch here throws InvalidCastException instead of
      // returning false.
      value = (T) valueAsObject;
      return true;
    }

    Logger.srx(StringLookup.Lookup(1458750855) + key + StringLookup.Lookup(1458736496), null, null, null);
    value = default(T);
    return false;
  }

  /// <summary>
  /// Only builds the iterator. Nothing happens until the caller enumerates it.
  /// </summary>
  public static IEnumerator DownloadRoutine(Action onComplete)
  {
    var routine = new WebRequestIterator();
    routine.onComplete = onComplete;
    return routine;
  }

  private sealed partial class WebRequestIterator : IEnumerator, IDisposable, IEnumerator<object>
  {
    internal string requestUrl;
    internal Exception error;
    internal string responseText;
    internal UnityWebRequest request;
    internal Action onComplete;
    internal object current;
    internal bool disposed;
    internal int state;

    object IEnumerator<object>.Current
    {
      get { return current; }
    }

    object IEnumerator.Current
    {
      get { return current; }
    }

    /// <summary>
    /// Marks the iterator disposed and moves it to state -1. The web request is disposed only if
    /// the iterator was in state 1 when Dispose was called.
    /// </summary>
    public void Dispose()
    {
      var previousState = state;
      disposed = true;
      state = -1;

      if (previousState == 1)
        DisposeRequest();
    }

    public void Reset()
    {
      throw new NotSupportedException();
    }

    void DisposeRequest()
    {
      if (request != null) request.Dispose();
    }
  }
}
