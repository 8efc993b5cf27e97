/*
 * RegisterPlayMakerData receives a callback that the implementer can call with a Type and an
 * Action over PlayMaker.IPlayMakerDataRequest.
 */
using System;

interface IPlayMakerRegistry
{
    void RegisterPlayMakerData(Action<Type, Action<PlayMaker.IPlayMakerDataRequest>> registration);
}
