interface ISaveable
{
    /// <summary>
    /// Title is returned as a string.
    /// </summary>
    string GetTitle();
}
