/// <summary>
/// Holds a flat set of vehicle, motion and state values for other code to read and write, with no
/// logic beyond storing them. Each private field has a getter and setter that copy the value in or
/// out unchanged. The same fields are also reached through explicit interface members that forward
/// to those accessors, so a caller holding an interface view reads a field whose name differs from
/// the interface member's. An interface view and the class's own accessors share one field, so a
/// write through either is seen by the other at once. No call order is needed, and fields start at
/// their C# defaults except the string, the scale and the two fade times.
/// </summary>
internal sealed class MotionSettings : IInputSource, EngineSoundParams, IStringValue, IPersistable, IFlagSet, IVehicleTuning, CountdownTimer3, IMovable, HoverState, HealthData, ILoggable, ForceAccumulator, IScalable, IDualParameter, ISpawnable, IRangeSource {
    /// <summary>
    /// DebuggerBrowsable(Never) hides the field from debugger variable windows, and every private
    /// field down to exitPoint carries it. While debugging, read these values by calling their
    /// getters rather than expanding the object.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isDragging;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isPaused;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float dragSpeed;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float dragLimit;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int frameCount;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool flagOne;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool flagTwo;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool flagThree;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool flagFour;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool flagFive;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool flagSix;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool flagSeven;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool flagEight;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float topSpeed;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float reverseSpeed;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float turnSpeed;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float brakeForce;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float suspensionStiffness;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float suspensionDamping;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float steerAssist;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float gripFactor;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float airDrag;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float mass;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float engineTorque;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float maxRpm;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float idleRpm;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float gearShiftDelay;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float boostMultiplier;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float handbrakeForce;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float antiRollForce;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float downforce;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float collisionDamping;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float wheelRadius;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float wheelWidth;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float wheelMass;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float wheelFriction;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private UnityEngine.Vector3 centreOfMass;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float reachDistance;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private UnityEngine.Vector3 targetRotation;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool hasTarget;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool canSee;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private UnityEngine.Vector3 lastPosition;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool wasHit;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private UnityEngine.Vector3 spawnPoint;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private UnityEngine.Vector3 velocity;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private UnityEngine.Vector3 accelerationVector;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private UnityEngine.Vector3 lookDirection;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float timeScale;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float elapsedTime;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float firstParam;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float secondParam;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private UnityEngine.Vector3 exitPoint;
    /// <summary>
    /// Public and writable directly, with no setter. GetFadeInTime returns it, and through that so
    /// does IRangeSource.GetMinRange.
    /// </summary>
    public float FadeInTime = 0.25f;
    /// <summary>
    /// GetMaxRange returns this field, so it is the upper end of the range the class reports.
    /// </summary>
    public float FadeOutTime = 0.25f;
    /// <summary>
    /// Starts empty rather than null, but SetStringValue stores whatever it is given, including
    /// null.
    /// </summary>
    private string stringValue = string.Empty;
    /// <summary>
    /// Only the initializer assigns this, so GetScale, and EngineSoundParams.GetOffset through it,
    /// return 1f for the life of the instance.
    /// </summary>
    private float scale = 1f;

    /// <summary>
    /// Every Get/Set pair from here down follows one pattern: the getter returns the field and the
    /// setter overwrites it. There are no checks, events or side effects, so setting the same value
    /// twice is harmless.
    /// </summary>
    public bool GetIsDragging() {
        return this.isDragging;
    }
    public void SetIsDragging(bool a) {
        this.isDragging = a;
    }
    public bool GetIsPaused() {
        return this.isPaused;
    }
    public void SetIsPaused(bool a) {
        this.isPaused = a;
    }
    public float GetDragSpeed() {
        return this.dragSpeed;
    }
    public void SetDragSpeed(float a) {
        this.dragSpeed = a;
    }
    public float GetDragLimit() {
        return this.dragLimit;
    }
    public void SetDragLimit(float a) {
        this.dragLimit = a;
    }
    /// <summary>
    /// No SetScale exists in the class, so this value is fixed at 1f.
    /// </summary>
    public float GetScale() {
        return this.scale;
    }
    public string GetStringValue() {
        return this.stringValue;
    }
    /// <summary>
    /// No null check: after SetStringValue(null), GetStringValue returns null, not the empty
    /// default.
    /// </summary>
    public void SetStringValue(string a) {
        this.stringValue = a;
    }
    public int GetFrameCount() {
        return this.frameCount;
    }
    /// <summary>
    /// Negative values are accepted; nothing here counts frames itself.
    /// </summary>
    public void SetFrameCount(int a) {
        this.frameCount = a;
    }
    public bool GetFlagOne() {
        return this.flagOne;
    }
    public void SetFlagOne(bool a) {
        this.flagOne = a;
    }
    public bool GetFlagTwo() {
        return this.flagTwo;
    }
    public void SetFlagTwo(bool a) {
        this.flagTwo = a;
    }
    public bool GetFlagThree() {
        return this.flagThree;
    }
    public void SetFlagThree(bool a) {
        this.flagThree = a;
    }
    public bool GetFlagFour() {
        return this.flagFour;
    }
    public void SetFlagFour(bool a) {
        this.flagFour = a;
    }
    public bool GetFlagFive() {
        return this.flagFive;
    }
    public void SetFlagFive(bool a) {
        this.flagFive = a;
    }
    public bool GetFlagSix() {
        return this.flagSix;
    }
    public void SetFlagSix(bool a) {
        this.flagSix = a;
    }
    public bool GetFlagSeven() {
        return this.flagSeven;
    }
    public void SetFlagSeven(bool a) {
        this.flagSeven = a;
    }
    public bool GetFlagEight() {
        return this.flagEight;
    }
    public void SetFlagEight(bool a) {
        this.flagEight = a;
    }
    public float GetTopSpeed() {
        return this.topSpeed;
    }
    public void SetTopSpeed(float a) {
        this.topSpeed = a;
    }
    public float GetReverseSpeed() {
        return this.reverseSpeed;
    }
    public void SetReverseSpeed(float a) {
        this.reverseSpeed = a;
    }
    public float GetTurnSpeed() {
        return this.turnSpeed;
    }
    public void SetTurnSpeed(float a) {
        this.turnSpeed = a;
    }
    public float GetBrakeForce() {
        return this.brakeForce;
    }
    public void SetBrakeForce(float a) {
        this.brakeForce = a;
    }
    public float GetSuspensionStiffness() {
        return this.suspensionStiffness;
    }
    public void SetSuspensionStiffness(float a) {
        this.suspensionStiffness = a;
    }
    public float GetSuspensionDamping() {
        return this.suspensionDamping;
    }
    public void SetSuspensionDamping(float a) {
        this.suspensionDamping = a;
    }
    public float GetSteerAssist() {
        return this.steerAssist;
    }
    public void SetSteerAssist(float a) {
        this.steerAssist = a;
    }
    public float GetGripFactor() {
        return this.gripFactor;
    }
    public void SetGripFactor(float a) {
        this.gripFactor = a;
    }
    public float GetAirDrag() {
        return this.airDrag;
    }
    public void SetAirDrag(float a) {
        this.airDrag = a;
    }
    public float GetMass() {
        return this.mass;
    }
    public void SetMass(float a) {
        this.mass = a;
    }
    public float GetEngineTorque() {
        return this.engineTorque;
    }
    public void SetEngineTorque(float a) {
        this.engineTorque = a;
    }
    public float GetMaxRpm() {
        return this.maxRpm;
    }
    public void SetMaxRpm(float a) {
        this.maxRpm = a;
    }
    public float GetIdleRpm() {
        return this.idleRpm;
    }
    public void SetIdleRpm(float a) {
        this.idleRpm = a;
    }
    public float GetGearShiftDelay() {
        return this.gearShiftDelay;
    }
    public void SetGearShiftDelay(float a) {
        this.gearShiftDelay = a;
    }
    public float GetBoostMultiplier() {
        return this.boostMultiplier;
    }
    public void SetBoostMultiplier(float a) {
        this.boostMultiplier = a;
    }
    public float GetHandbrakeForce() {
        return this.handbrakeForce;
    }
    public void SetHandbrakeForce(float a) {
        this.handbrakeForce = a;
    }
    public float GetAntiRollForce() {
        return this.antiRollForce;
    }
    public void SetAntiRollForce(float a) {
        this.antiRollForce = a;
    }
    public float GetDownforce() {
        return this.downforce;
    }
    public void SetDownforce(float a) {
        this.downforce = a;
    }
    public float GetCollisionDamping() {
        return this.collisionDamping;
    }
    public void SetCollisionDamping(float a) {
        this.collisionDamping = a;
    }
    public float GetWheelRadius() {
        return this.wheelRadius;
    }
    public void SetWheelRadius(float a) {
        this.wheelRadius = a;
    }
    public float GetWheelWidth() {
        return this.wheelWidth;
    }
    public void SetWheelWidth(float a) {
        this.wheelWidth = a;
    }
    public float GetWheelMass() {
        return this.wheelMass;
    }
    public void SetWheelMass(float a) {
        this.wheelMass = a;
    }
    public float GetWheelFriction() {
        return this.wheelFriction;
    }
    public void SetWheelFriction(float a) {
        this.wheelFriction = a;
    }
    /// <summary>
    /// Vector3 is a value type, so this returns a copy. Changing x on the returned vector leaves
    /// the field as it was; pass the changed vector back through SetCentreOfMass to store it. The
    /// same holds for every Vector3 getter below.
    /// </summary>
    public UnityEngine.Vector3 GetCentreOfMass() {
        return this.centreOfMass;
    }
    public void SetCentreOfMass(UnityEngine.Vector3 a) {
        this.centreOfMass = a;
    }
    public float GetReachDistance() {
        return this.reachDistance;
    }
    public void SetReachDistance(float a) {
        this.reachDistance = a;
    }
    public UnityEngine.Vector3 GetTargetRotation() {
        return this.targetRotation;
    }
    public void SetTargetRotation(UnityEngine.Vector3 a) {
        this.targetRotation = a;
    }
    public bool GetHasTarget() {
        return this.hasTarget;
    }
    public void SetHasTarget(bool a) {
        this.hasTarget = a;
    }
    public bool GetCanSee() {
        return this.canSee;
    }
    public void SetCanSee(bool a) {
        this.canSee = a;
    }
    public UnityEngine.Vector3 GetLastPosition() {
        return this.lastPosition;
    }
    /// <summary>
    /// lastPosition is also the offset seen through HoverState, so a hover offset write lands here.
    /// </summary>
    public void SetLastPosition(UnityEngine.Vector3 a) {
        this.lastPosition = a;
    }
    public bool GetWasHit() {
        return this.wasHit;
    }
    public void SetWasHit(bool a) {
        this.wasHit = a;
    }
    public UnityEngine.Vector3 GetSpawnPoint() {
        return this.spawnPoint;
    }
    public void SetSpawnPoint(UnityEngine.Vector3 a) {
        this.spawnPoint = a;
    }
    /// <summary>
    /// A new instance returns Vector3.zero here until SetVelocity is called.
    /// </summary>
    public UnityEngine.Vector3 GetVelocity() {
        return this.velocity;
    }
    public void SetVelocity(UnityEngine.Vector3 a) {
        this.velocity = a;
    }
    public UnityEngine.Vector3 GetAccelerationVector() {
        return this.accelerationVector;
    }
    public void SetAccelerationVector(UnityEngine.Vector3 a) {
        this.accelerationVector = a;
    }
    public UnityEngine.Vector3 GetLookDirection() {
        return this.lookDirection;
    }
    public void SetLookDirection(UnityEngine.Vector3 a) {
        this.lookDirection = a;
    }
    /// <summary>
    /// Also read and written as ForceAccumulator's speed. IScalable's speed uses elapsedTime
    /// instead, not this field.
    /// </summary>
    public float GetTimeScale() {
        return this.timeScale;
    }
    public void SetTimeScale(float a) {
        this.timeScale = a;
    }
    /// <summary>
    /// elapsedTime is not advanced by any code in the class; it holds the last value set, either
    /// here or through IScalable.SetSpeed.
    /// </summary>
    public float GetElapsedTime() {
        return this.elapsedTime;
    }
    public void SetElapsedTime(float a) {
        this.elapsedTime = a;
    }
    public float GetFirstParam() {
        return this.firstParam;
    }
    public void SetFirstParam(float a) {
        this.firstParam = a;
    }
    public float GetSecondParam() {
        return this.secondParam;
    }
    public void SetSecondParam(float a) {
        this.secondParam = a;
    }
    /// <summary>
    /// exitPoint doubles as ISpawnable's position.
    /// </summary>
    public UnityEngine.Vector3 GetExitPoint() {
        return this.exitPoint;
    }
    public void SetExitPoint(UnityEngine.Vector3 a) {
        this.exitPoint = a;
    }
    /// <summary>
    /// On a new instance this returns 0.25f, the initializer of FadeInTime.
    /// </summary>
    public float GetFadeInTime() {
        return this.FadeInTime;
    }
    /// <summary>
    /// Returns FadeOutTime, not a field named for range. With the defaults, IRangeSource sees a
    /// minimum and a maximum of 0.25f each. If FadeInTime is later set to 1 and FadeOutTime stays
    /// 0.25, the reported minimum exceeds the maximum, because nothing orders the two.
    /// </summary>
    public float GetMaxRange() {
        return this.FadeOutTime;
    }
    // The members of the interfaces that this class implements under its own names, in the
    // order of its fields.
    bool IInputSource.GetActive() { return GetIsDragging(); }
    /// <summary>
    /// IInputSource's active state is isDragging, and its locked state is isPaused. For example,
    /// SetActive(true) through the interface makes GetIsDragging return true.
    /// </summary>
    void IInputSource.SetActive(bool active) { SetIsDragging(active); }
    bool IInputSource.GetLocked() { return GetIsPaused(); }
    void IInputSource.SetLocked(bool locked) { SetIsPaused(locked); }
    /// <summary>
    /// EngineSoundParams rate and limit write dragSpeed and dragLimit, so they move together with
    /// the drag accessors.
    /// </summary>
    float EngineSoundParams.GetRate() { return GetDragSpeed(); }
    void EngineSoundParams.SetRate(float rate) { SetDragSpeed(rate); }
    float EngineSoundParams.GetLimit() { return GetDragLimit(); }
    void EngineSoundParams.SetLimit(float limit) { SetDragLimit(limit); }
    /// <summary>
    /// GetOffset has no matching setter here and always yields 1f, because it reads scale.
    /// </summary>
    float EngineSoundParams.GetOffset() { return GetScale(); }
    /// <summary>
    /// A timer view over reachDistance: SetTimeLeft(3) makes GetReachDistance return 3, and the
    /// value stays at 3 until someone sets it again.
    /// </summary>
    float CountdownTimer3.GetTimeLeft() { return GetReachDistance(); }
    void CountdownTimer3.SetTimeLeft(float seconds) { SetReachDistance(seconds); }
    /// <summary>
    /// Three interfaces here share the member name GetPosition but read different fields: IMovable
    /// reads targetRotation, ForceAccumulator reads lookDirection, and ISpawnable reads exitPoint.
    /// Which value a caller gets depends on the interface type it holds, not on the object.
    /// </summary>
    UnityEngine.Vector3 IMovable.GetPosition() { return GetTargetRotation(); }
    void IMovable.SetPosition(UnityEngine.Vector3 position) { SetTargetRotation(position); }
    /// <summary>
    /// HoverState visibility is canSee, and frozen is hasTarget. HoverState.SetIsFrozen(true)
    /// therefore makes GetHasTarget return true.
    /// </summary>
    bool HoverState.GetIsVisible() { return GetCanSee(); }
    void HoverState.SetIsVisible(bool isVisible) { SetCanSee(isVisible); }
    bool HoverState.GetIsFrozen() { return GetHasTarget(); }
    void HoverState.SetIsFrozen(bool isFrozen) { SetHasTarget(isFrozen); }
    /// <summary>
    /// HoverState.GetOffset reads lastPosition, while ILoggable.GetOffset reads accelerationVector,
    /// so the two offsets are independent.
    /// </summary>
    UnityEngine.Vector3 HoverState.GetOffset() { return GetLastPosition(); }
    void HoverState.SetOffset(UnityEngine.Vector3 offset) { SetLastPosition(offset); }
    /// <summary>
    /// HealthData.Enabled is wasHit. Disabling through the interface clears the value that
    /// GetWasHit reports.
    /// </summary>
    bool HealthData.GetEnabled() { return GetWasHit(); }
    void HealthData.SetEnabled(bool enabled) { SetWasHit(enabled); }
    /// <summary>
    /// ILoggable's anchor is spawnPoint and its offset is accelerationVector.
    /// </summary>
    UnityEngine.Vector3 ILoggable.GetAnchor() { return GetSpawnPoint(); }
    void ILoggable.SetAnchor(UnityEngine.Vector3 anchor) { SetSpawnPoint(anchor); }
    UnityEngine.Vector3 ILoggable.GetOffset() { return GetAccelerationVector(); }
    void ILoggable.SetOffset(UnityEngine.Vector3 offset) { SetAccelerationVector(offset); }
    /// <summary>
    /// ForceAccumulator pairs lookDirection as its position with timeScale as its speed.
    /// </summary>
    UnityEngine.Vector3 ForceAccumulator.GetPosition() { return GetLookDirection(); }
    void ForceAccumulator.SetPosition(UnityEngine.Vector3 position) { SetLookDirection(position); }
    float ForceAccumulator.GetSpeed() { return GetTimeScale(); }
    void ForceAccumulator.SetSpeed(float speed) { SetTimeScale(speed); }
    /// <summary>
    /// IScalable.SetSpeed(2) stores 2 in elapsedTime and leaves timeScale alone. Afterwards
    /// ForceAccumulator.GetSpeed still returns the old timeScale, while IScalable.GetSpeed returns
    /// 2.
    /// </summary>
    float IScalable.GetSpeed() { return GetElapsedTime(); }
    void IScalable.SetSpeed(float speed) { SetElapsedTime(speed); }
    /// <summary>
    /// SetPosition through ISpawnable changes only exitPoint; the positions seen through IMovable
    /// and ForceAccumulator keep their values.
    /// </summary>
    UnityEngine.Vector3 ISpawnable.GetPosition() { return GetExitPoint(); }
    void ISpawnable.SetPosition(UnityEngine.Vector3 position) { SetExitPoint(position); }
    /// <summary>
    /// The minimum comes from FadeInTime through GetFadeInTime, so a direct write to the public
    /// field changes it without calling any setter.
    /// </summary>
    float IRangeSource.GetMinRange() { return GetFadeInTime(); }
}
