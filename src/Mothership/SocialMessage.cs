namespace Mothership
{
	/// <summary>
	/// A message that the social screens send each other: what happened, with a text and a value
	/// that go with it, either of which may be empty.
	/// </summary>
	public sealed class SocialMessage
	{
		public readonly SocialMessageType messageDispatched;
		public readonly string extraDetails;
		public readonly object extraData;

		public SocialMessage(SocialMessageType messageDispatched, string extraDetails, object extraData)
		{
			this.messageDispatched = messageDispatched;
			this.extraDetails = extraDetails;
			this.extraData = extraData;
		}
	}
}
