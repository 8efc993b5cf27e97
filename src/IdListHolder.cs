/*
 * Holds one replaceable FasterList of ints; GetIds returns the stored reference and SetIds
 * replaces it.
 */
using Svelto.DataStructures;

internal sealed class IdListHolder
{
    private FasterList<int> _ids;

    public IdListHolder(FasterList<int> ids)
    {
        SetIds(ids);
    }

    public FasterList<int> GetIds()
    {
        return _ids;
    }

    public void SetIds(FasterList<int> ids)
    {
        _ids = ids;
    }
}
