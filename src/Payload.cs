internal partial struct Payload
{
	public Payload(Payload.ChatEventType kind, object value = null)
	{
		this.kind = kind;
		this.value = value;
	}

	public Payload.ChatEventType GetKind()
	{
		return this.kind;
	}

	public string GetValueString()
	{
		// Throws NullReferenceException when value is null, which is the constructor's default.
		return this.value.ToString();
	}

	public ResourceEntry AsCmo()
	{
		return this.value as ResourceEntry;
	}

	public ChatChannel AsBks()
	{
		return this.value as ChatChannel;
	}

	/// <summary>
	/// This is an unboxing cast, so it throws unless value is a boxed GameMode; AsCmo and AsBks
	/// return null on a mismatch instead.
	/// </summary>
	public GameMode AsCnw()
	{
		return (GameMode)this.value;
	}

	private Payload.ChatEventType kind;

	private object value;
}
