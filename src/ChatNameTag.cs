/*
 * Chat entry for a private message that keeps a name, reports the private channel, and is never
 * enabled or valid; ToString builds a colour-tagged line from looked-up strings, a localized
 * label, the name and the display name.
 */
using System.Text;

internal sealed class ChatNameTag : ResourceEntry, ChatFilterableMessage
{
	private string _name;

	public ChatNameTag(string name, string text)
		: base(text, name)
	{
		this.SetName(name);
	}

	public override bool IsEnabled()
	{
		return false;
	}

	public override bool IsValid()
	{
		return false;
	}

	public string GetDescription()
	{
		return this._name;
	}

	private void SetName(string name)
	{
		this._name = name;
	}

	public ChannelType GetChannelType()
	{
		return ChannelType.Private;
	}

	public override string ToString()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(ChatColours.GetColourTag(ChatColours.ColourType.Private));
		// The first looked-up string acts as a format with the localized label as its only
		// argument.
		builder.AppendFormat(StringLookup.Lookup(1458729470), Localization.Get(StringLookup.Lookup(1458729454), true));
		builder.Append(this.GetDescription());
		builder.Append(StringLookup.Lookup(1458744686));
		builder.Append(this.GetDisplayName());
		builder.Append(StringLookup.Lookup(1458744665));
		builder.Append(StringLookup.Lookup(1458759086));
		return builder.ToString();
	}
}
