/*
 * Fills room settings from a Photon Hashtable: title, description, enabled state, and a limit
 * built from a flag and a count.
 */
using System;
using ExitGames.Client.Photon;

internal sealed class GameRoomSettings
{
    public FlagCountMessage Limit;
    public string Title;
    public string Description;
    public bool IsEnabled;

    public void Load(Hashtable data)
    {
        // The direct casts throw if an entry is missing or of another type, while the flag goes
        // through Convert.ToBoolean, which turns null into false.
        int count = (int)data[StringLookup.Lookup(1458806156)];
        bool flag = Convert.ToBoolean(data[StringLookup.Lookup(1458803455)]);
        Title = (string)data[StringLookup.Lookup(1458806269)];
        Description = (string)data[StringLookup.Lookup(1458806255)];
        IsEnabled = (bool)data[StringLookup.Lookup(1458806238)];
        Limit = new FlagCountMessage(flag, count);
    }
}
