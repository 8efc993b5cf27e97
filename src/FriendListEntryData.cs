/*
 * Wraps one friend list entry's data (friend, index, view and text) in a payload struct that is
 * stored and read through PackData and UnpackData, both of which act only when the type argument
 * is exactly that struct.
 */
using Robocraft.GUI;

internal sealed class FriendListEntryData : IGenericComponentDataContainer
{
	internal struct FriendListEntryPayload
	{
		internal Friend FriendInfo;

		internal int Index;

		internal IGenericListEntryView View;

		internal string Text;
	}

	private FriendListEntryPayload payload;

	public FriendListEntryData(FriendListEntryPayload data)
	{
		PackData(data);
	}

	public FriendListEntryData(IGenericListEntryView entryView, int index, Friend friend, string GamemodeType)
	{
		FriendListEntryPayload data = default(FriendListEntryPayload);
		data.Index = index;
		data.View = entryView;
		data.FriendInfo = friend;
		data.Text = GamemodeType;
		this.PackData(data);
	}

	/// <summary>
	/// Same as the four-argument form, with Index fixed at 0.
	/// </summary>
	public FriendListEntryData(IGenericListEntryView entryView, Friend friend, string GamemodeType)
	{
		FriendListEntryPayload data = default(FriendListEntryPayload);
		data.Index = 0;
		data.FriendInfo = friend;
		data.View = entryView;
		data.Text = GamemodeType;
		this.PackData(data);
	}

	/// <summary>
	/// Any other type argument is ignored and leaves the stored payload unchanged.
	/// </summary>
	public void PackData<T>(T data)
	{
		if (typeof(T) == typeof(FriendListEntryPayload))
		{
			payload = (FriendListEntryPayload)System.Convert.ChangeType(data, typeof(FriendListEntryPayload));
		}
	}

	/// <summary>
	/// Other type arguments get default(T), for example null for a reference type.
	/// </summary>
	public T UnpackData<T>()
	{
		if (typeof(T) == typeof(FriendListEntryPayload))
		{
			T result = (T)System.Convert.ChangeType(payload, typeof(T));
			return result;
		}
		return default(T);
	}
}
