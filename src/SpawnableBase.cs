interface SpawnableBase
{
    /// <summary>
    /// The level is a plain int with a getter and setter.
    /// </summary>
    int GetLevel();
    void SetLevel( int level );
}
