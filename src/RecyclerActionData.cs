/*
 * Holds a single public recycler action type value.
 */
using Mothership.Recycler;

internal sealed class RecyclerActionData
{
    public RecyclerActionType RecyclerAction;
}
