/// <summary>
/// Saves and loads the player's input maps, and puts back the default ones.
/// </summary>
internal interface ISaveDataManager
{
    void Save();
    void Load();
    bool HasSaveFile();
    void ResetToDefaultMaps();
}
