// Stand-in for NGUI's EventDelegate: a callback that a widget's event list holds and runs when the event fires.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public bool Execute()
    {
        if (callback == null)
            return false;
        callback();
        return true;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        list.Add(ev);
    }

    // Runs every delegate of the list; a delegate may change the list while it runs.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate del in list.ToArray())
            if (del != null)
                del.Execute();
    }
}
