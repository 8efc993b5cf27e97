using System;
using System.Collections;
using Svelto.ServiceLayer;

interface BrawlInfo
{
    /// <summary>
    /// Number of entries in the given list.
    /// </summary>
    int GetCount( int id );
    /// <summary>
    /// Generic, so the caller chooses T.
    /// </summary>
    T GetData<T>( int id, int index );
    /// <summary>
    /// Two forms: one with completion and error callbacks, one as an enumerator to step.
    /// </summary>
    void Initialize( Action onComplete, Action<ServiceBehaviour> onError );
    IEnumerator Initialize();
}
