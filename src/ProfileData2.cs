using ExitGames.Client.Photon;

/// <summary>
/// The profile values that the server sends as one table (operations 51 and 138); the requests
/// that fetch them cache it, and its readers take their values from the table.
/// </summary>
internal sealed class ProfileData2
{
	private readonly Hashtable data;

	public ProfileData2(Hashtable data)
	{
		this.data = data;
	}
}
