using UnityEngine;

/// <summary>
/// The colours of the chat, loaded as an asset: one for each kind of channel, one for each kind of
/// system message and one for each kind of player message. The first chat presenter that starts
/// loads it and calls Initialise; from then on the colours are read statically, as colours or as
/// the "[rrggbb]" tags that colour the chat's text.
/// </summary>
internal sealed class ChatColours : ScriptableObject
{
	public enum ColourCode
	{
		Info,
		Error
	}

	public enum ColourType
	{
		Private
	}

	/// <summary>
	/// Indexed by ChannelType, ColourCode and ColourType.
	/// </summary>
	public Color[] channelColours = new Color[0];
	public Color[] codeColours = new Color[0];
	public Color[] typeColours = new Color[0];

	private static ChatColours s_instance;

	public void Initialise()
	{
		s_instance = this;
	}

	public static Color GetColour(ChannelType channelType)
	{
		return Pick(s_instance.channelColours, (int)channelType);
	}

	public static string GetChannelTag(ChannelType channelType)
	{
		return ColourTag(GetColour(channelType));
	}

	public static string GetColourTag(ColourCode code)
	{
		return ColourTag(Pick(s_instance.codeColours, (int)code));
	}

	public static string GetColourTag(ColourType type)
	{
		return ColourTag(Pick(s_instance.typeColours, (int)type));
	}

	/// <summary>
	/// The tag that colours the text after it, e.g. "[ff8000]" for orange.
	/// </summary>
	public static string ColourTag(Color colour)
	{
		return "[" + Channel(colour.r) + Channel(colour.g) + Channel(colour.b) + "]";
	}

	private static string Channel(float value)
	{
		return Mathf.RoundToInt(Mathf.Clamp01(value) * 255f).ToString("x2");
	}

	/// <summary>
	/// A kind with no colour set reads as white.
	/// </summary>
	private static Color Pick(Color[] colours, int index)
	{
		return index < colours.Length ? colours[index] : Color.white;
	}
}
