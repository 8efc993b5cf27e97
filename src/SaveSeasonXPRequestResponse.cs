using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// This class is used to serialise and deserialise the Save XP request and response prior to sending it across the wire.
/// Having a nested object is not a supported datatype for photon, instead all we can send across the wire are simple
/// datatypes and collections of them e.g. arrays, so all we do is use a string to store our UserId key to season XP value
/// into a collection such as a Dictionary<K,V>
/// </summary>
public class SaveSeasonXPRequestResponse
{
	/// <summary>
	/// Default Constructor
	/// </summary>
	public SaveSeasonXPRequestResponse()
	{
		UserSeasonXPs = new Dictionary<string, int>();
	}

	/// <summary>
	/// Constructor for a single user's XP
	/// </summary>
	public SaveSeasonXPRequestResponse(string userId, int xpToSave)
	{
		UserSeasonXPs = new Dictionary<string, int>();
		UserSeasonXPs.Add(userId, xpToSave);
	}

	/// <summary>
	/// Constructor Used for de-serialization
	/// </summary>
    /// <param name="hashTable"></param>
    public SaveSeasonXPRequestResponse(Hashtable hashTable)
	{
		UserSeasonXPs = new Dictionary<string, int>();

        var enumerator = hashTable.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // Any key that is not a string becomes null, and Add then throws. Values must be boxed
            // ints, or the cast throws InvalidCastException, even for a long.
            string key = enumerator.Current.Key as string;
            int val = (int)enumerator.Current.Value;
            UserSeasonXPs.Add(key, val);
        }
	}

	public Dictionary<string, int> UserSeasonXPs;
}
