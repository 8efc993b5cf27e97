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

    int __n1701fb3e1ce2b6f38f822a92( int id ) { return GetCount( id ); }
    T __nd15c72c1e635b32e890bd039<T>( int id, int index ) { return GetData<T>( id, index ); }
}
