interface SpawnableBase
{
    /// <summary>
    /// Count is a plain int with a getter and setter.
    /// </summary>
    int GetCount();
    void SetCount( int count );
}
