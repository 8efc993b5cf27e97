internal sealed class CurveData
{
    System.Collections.Generic.List<IndexHolder> points;
    float minimum;
    float maximum;
    /// <summary>
    /// Each id becomes an IndexHolder in the same order; minimum and maximum are stored as given.
    /// </summary>
    public CurveData(int[] pointIds, float minimumValue, float maximumValue)
    {
        var pointList = new System.Collections.Generic.List<IndexHolder>(pointIds.Length);
        for (int n = 0; n < pointIds.Length; n++)
        {
            pointList.Add(new IndexHolder(pointIds[n]));
        }

        SetPoints(pointList);
        SetMinimum(minimumValue);
        SetMaximum(maximumValue);
    }
    public CurveData(CurveData source)
    {
        // The copy has its own list, but the IndexHolder items in it are shared with the source.
        SetPoints(new System.Collections.Generic.List<IndexHolder>(source.GetPoints()));
        SetMinimum(source.GetMinimum());
        SetMaximum(source.GetMaximum());
    }
    void SetPoints(System.Collections.Generic.List<IndexHolder> value)
    {
        points = value;
    }
    public System.Collections.Generic.List<IndexHolder> GetPoints()
    {
        return points;
    }
    void SetMinimum(float value)
    {
        minimum = value;
    }
    public float GetMinimum()
    {
        return minimum;
    }
    void SetMaximum(float value)
    {
        maximum = value;
    }
    public float GetMaximum()
    {
        return maximum;
    }
}
