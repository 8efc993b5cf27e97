using System;
using System.Collections;
using Svelto.ServiceLayer;

interface BrawlInfo
{
    /// <summary>
    /// Maps one int id to another.
    /// </summary>
    int ResolveId( int id );
    /// <summary>
    /// Generic, so the caller chooses T.
    /// </summary>
    T GetOrCreate<T>( int id, int index );
    /// <summary>
    /// Two forms: one with completion and error callbacks, one as an enumerator to step.
    /// </summary>
    void Initialize( Action onComplete, Action<ServiceBehaviour> onError );
    IEnumerator Initialize();
}
