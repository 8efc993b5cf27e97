/*
 * Message carrying a username and a rating within 0 to 1 inclusive. The rating-only constructor
 * takes the username of the current Authentication user.
 */
using System;
using System.IO;

internal sealed class PlayerScoreData : MessageBase
{
	public PlayerScoreData(float rating) : this(Authentication.User.Instance().Username, rating)
	{
	}

	public PlayerScoreData(string username, float rating)
	{
		// Out-of-range ratings throw before any field is set; 0 and 1 themselves pass.
		if (rating < 0f || rating > 1f)
		{
			throw new Exception(StringLookup.Lookup(1458761099));
		}
		this.SetUsername(username);
		this.SetRating(rating);
	}

	public PlayerScoreData(byte[] data) : base(data)
	{
	}

	public string GetUsername()
	{
		return this.username;
	}

	private void SetUsername(string value)
	{
		this.username = value;
	}

	public float GetRating()
	{
		return this.rating;
	}

	private void SetRating(float value)
	{
		this.rating = value;
	}

	/// <summary>
	/// BinaryWriter writes the username length-prefixed in UTF-8, then the rating as four bytes, so
	/// "ab" with 0.5 gives 7 bytes. Deserialize reads in the same order. The writer is disposed
	/// first to flush it, and ToArray still works on the closed stream.
	/// </summary>
	public override byte[] Serialize()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				writer.Write(this.GetUsername());
				writer.Write(this.GetRating());
			}
			return stream.ToArray();
		}
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream stream = new MemoryStream(data))
		{
			using (BinaryReader reader = new BinaryReader(stream))
			{
				this.SetUsername(reader.ReadString());
				this.SetRating(reader.ReadSingle());
			}
		}
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string username;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float rating;
}
