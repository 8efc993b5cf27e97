/// <summary>
/// Plain storage for vehicle input, gearing, boost and physics values behind several interfaces.
/// There is no validation; every setter stores its value as given.
/// </summary>
internal sealed class VehicleMotionState : AudioComponent3, DriveState, IVehicleInput, IBoolFlags, IVehicleDamage, ComponentLayout, ComponentStyle, IVehicleCamera, IVehicleReset, IAudioTrackHolder, IRigidBodyHolder
{
	public Quad TTS { get; set; }

	public MovementKeyframe RigidBodyState { get; set; }

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float currentSpeedValue;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool movingBackwardsValue;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float steeringInput;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float throttleInput;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float brakeInput;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float handbrakeInput;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool firstFlag;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool secondFlag;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int gearIndex;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int topGear;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool isBoosting;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float boostTimer;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float speedLimit;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float turnRate;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float acceleration;
	private float accelerationProgress;
	private float timeToMaxAcceleration;
	private float averageSidewaysForce;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float mass;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float drag;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float downforce;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float fuel;
	/// <summary>
	/// The speed's sign is not used for direction; movingBackwards carries that separately.
	/// </summary>
	public float currentSpeed
	{
		get
		{
			return this.currentSpeedValue;
		}
		set
		{
			this.currentSpeedValue = value;
		}
	}
	public bool movingBackwards
	{
		get
		{
			return this.movingBackwardsValue;
		}
		set
		{
			this.movingBackwardsValue = value;
		}
	}
	/// <summary>
	/// secondFlag starts true and every other flag starts false.
	/// </summary>
	public VehicleMotionState()
	{
		this.SetSecondFlag(true);
	}
	/// <summary>
	/// Inputs are stored unclamped. Any range limit is up to callers.
	/// </summary>
	public float GetSteeringInput()
	{
		return this.steeringInput;
	}
	public void SetSteeringInput(float value)
	{
		this.steeringInput = value;
	}
	public float GetThrottleInput()
	{
		return this.throttleInput;
	}
	public void SetThrottleInput(float value)
	{
		this.throttleInput = value;
	}
	public float GetBrakeInput()
	{
		return this.brakeInput;
	}
	public void SetBrakeInput(float value)
	{
		this.brakeInput = value;
	}
	public float GetHandbrakeInput()
	{
		return this.handbrakeInput;
	}
	public void SetHandbrakeInput(float value)
	{
		this.handbrakeInput = value;
	}
	public bool GetFirstFlag()
	{
		return this.firstFlag;
	}
	public void SetFirstFlag(bool value)
	{
		this.firstFlag = value;
	}
	public bool GetSecondFlag()
	{
		return this.secondFlag;
	}
	public void SetSecondFlag(bool value)
	{
		this.secondFlag = value;
	}
	public int GetGearIndex()
	{
		return this.gearIndex;
	}
	/// <summary>
	/// gearIndex is not checked against topGear.
	/// </summary>
	public void SetGearIndex(int value)
	{
		this.gearIndex = value;
	}
	public int GetTopGear()
	{
		return this.topGear;
	}
	public void SetTopGear(int value)
	{
		this.topGear = value;
	}
	public bool GetIsBoosting()
	{
		return this.isBoosting;
	}
	public void SetIsBoosting(bool value)
	{
		this.isBoosting = value;
	}
	public float GetBoostTimer()
	{
		return this.boostTimer;
	}
	/// <summary>
	/// boostTimer is set directly. Nothing here counts it down or ties it to isBoosting.
	/// </summary>
	public void SetBoostTimer(float value)
	{
		this.boostTimer = value;
	}
	public float GetSpeedLimit()
	{
		return this.speedLimit;
	}
	public void SetSpeedLimit(float value)
	{
		this.speedLimit = value;
	}
	public float GetTurnRate()
	{
		return this.turnRate;
	}
	public void SetTurnRate(float value)
	{
		this.turnRate = value;
	}
	public float GetAcceleration()
	{
		return this.acceleration;
	}
	public void SetAcceleration(float value)
	{
		this.acceleration = value;
	}
	public float GetAccelerationProgress()
	{
		return this.accelerationProgress;
	}
	public void SetAccelerationProgress(float value)
	{
		this.accelerationProgress = value;
	}
	public float GetTimeToMaxAcceleration()
	{
		return this.timeToMaxAcceleration;
	}
	public void SetTimeToMaxAcceleration(float value)
	{
		this.timeToMaxAcceleration = value;
	}
	public float GetAverageSidewaysForce()
	{
		return this.averageSidewaysForce;
	}
	public void SetAverageSidewaysForce(float value)
	{
		this.averageSidewaysForce = value;
	}
	public float GetMass()
	{
		return this.mass;
	}
	public void SetMass(float value)
	{
		this.mass = value;
	}
	public float GetDrag()
	{
		return this.drag;
	}
	public void SetDrag(float value)
	{
		this.drag = value;
	}
	public float GetDownforce()
	{
		return this.downforce;
	}
	public void SetDownforce(float value)
	{
		this.downforce = value;
	}
	public float GetFuel()
	{
		return this.fuel;
	}
	public void SetFuel(float value)
	{
		this.fuel = value;
	}
	private int minCount;
	private int maxCount;
	private float minValue;
	private float maxValue;
	private float inputValue;
	private float floatValue;
	private float cameraAngle;
	private bool reversed;
	private float angularDrag;
	public int GetMinCount()
	{
		return this.minCount;
	}
	public void SetMinCount(int count)
	{
		this.minCount = count;
	}
	public int GetMaxCount()
	{
		return this.maxCount;
	}
	public void SetMaxCount(int count)
	{
		this.maxCount = count;
	}
	public float GetMinValue()
	{
		return this.minValue;
	}
	public void SetMinValue(float value)
	{
		this.minValue = value;
	}
	public float GetMaxValue()
	{
		return this.maxValue;
	}
	public void SetMaxValue(float value)
	{
		this.maxValue = value;
	}
	public float GetValue()
	{
		return this.inputValue;
	}
	public void SetValue(float value)
	{
		this.inputValue = value;
	}
	public float GetFloatValue()
	{
		return this.floatValue;
	}
	public void SetFloatValue(float value)
	{
		this.floatValue = value;
	}
	public float GetCameraAngle()
	{
		return this.cameraAngle;
	}
	public void SetCameraAngle(float cameraAngle)
	{
		this.cameraAngle = cameraAngle;
	}
	public void SetReversed(bool reversed)
	{
		this.reversed = reversed;
	}
	public float GetAngularDrag()
	{
		return this.angularDrag;
	}
	public void SetAngularDrag(float value)
	{
		this.angularDrag = value;
	}
}
