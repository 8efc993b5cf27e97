internal sealed class CooldownState {
	private System.TimeSpan shortWindowDuration;
	private bool isLongWindowActiveField;

	public CooldownState (System.TimeSpan shortWindowDuration, bool isLongWindowActive){
		this.SetDuration(shortWindowDuration);
		this.SetEnabled(isLongWindowActive);
	}

	public System.TimeSpan GetDuration (){
		return this.shortWindowDuration;
	}

	public void SetDuration (System.TimeSpan shortWindowDuration){
		this.shortWindowDuration = shortWindowDuration;
	}

	public bool GetEnabled (){
		  return this.isLongWindowActiveField;
	}

	/// <summary>
	/// Private, so the flag can only be set through the constructor.
	/// </summary>
	void SetEnabled (bool isLongWindowActiveField){
		this.isLongWindowActiveField = isLongWindowActiveField;
	}

	/// <summary>
	/// Active when the long window flag is set or any non-zero short window duration is configured.
	/// A zero duration with the flag off means inactive.
	/// </summary>
	public bool IsActive (){  
		return this.GetEnabled () || this.GetDuration () != System.TimeSpan.Zero;
	}
}
