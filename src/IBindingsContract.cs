/*
 * Returns a map of event sources keyed by Type.
 */
using System.Collections.Generic;

interface IBindingsContract
{
    Dictionary<System.Type, IEventSource> GetHandlers();
}
