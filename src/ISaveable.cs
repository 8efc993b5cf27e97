interface ISaveable
{
    /// <summary>
    /// Key is returned as a string.
    /// </summary>
    string GetKey();
}
