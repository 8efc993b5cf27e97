/// <summary>
/// Mutable pair of a uint id and a float seconds value, set by the constructor.
/// </summary>
internal sealed class TimedId {
	public uint Id;

	public float Seconds;

	public TimedId(uint _dirigibleId, float _timerLeft) {
		Id = _dirigibleId;
		Seconds = _timerLeft;
	}
}
