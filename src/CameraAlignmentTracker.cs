using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker.Legacy;
using UnityEngine;

/// <summary>
/// Works out, on each physics tick, the drift direction on the vehicle's surface, the signed slip
/// angle, the camera pitch and the horizontal turn of the camera since the previous tick. Values
/// hold zero or their last result until camera control is active and a camera transform is set.
/// </summary>
internal sealed class CameraAlignmentTracker : IInitialize, IWaitForFrameworkDestruction, IPhysicallyTickable
{
   PlayerEventHub         _eventBus;
   RigidbodyRegistry      _targets;
   TargetLockTracker      _targetFilter;
   IServiceRequestFactory _requestFactory;

   Transform _cameraTransform;
   Transform _extraTransform;
   bool      _isValid;
   float     _rotationAngle;
   float     _slipAngle;
   float     _extraPitchDegrees;
   float     _extraPitchDifference;
   Vector3   _playerFwdOnSurface;
   Vector3   _playerRightOnSurface;
   Vector3   _playerUpOnSurface;
   bool      _verticalStrafing = true;
   bool      _sidewaysDriving  = true;
   bool      _tracksTurnOnSpot = true;
   Vector3   _playerForwardOnSurface = Vector3.zero;
   Vector3   _driftForward           = Vector3.zero;
   Vector3   _driftRight             = Vector3.zero;

   const float kMinAngle = 5f;

   [Inject]
   public PlayerEventHub EventBus { private get { return _eventBus; } set { _eventBus = value; } }

   [Inject]
   public RigidbodyRegistry Targets { private get { return _targets; } set { _targets = value; } }

   [Inject]
   public TargetLockTracker TargetFilter { private get { return _targetFilter; } set { _targetFilter = value; } }

   [Inject]
   public IServiceRequestFactory RequestFactory { private get { return _requestFactory; } set { _requestFactory = value; } }

   public Vector3 GetTargetForward() => _driftForward;

   public Vector3 GetTargetRight() => _driftRight;

   public float GetSignedAngle() => _slipAngle;

   public float GetCameraPitch() => _extraPitchDegrees;

   public float GetPitchDifference() => _extraPitchDifference;

   public float GetHeadingAngle() => _rotationAngle;

   public bool IsCameraControl() => _isValid;

   public bool AllowsVerticalStrafing() => _verticalStrafing;

   public bool AllowsSidewaysDriving() => _sidewaysDriving;

   public bool TracksTurnOnSpot() => _tracksTurnOnSpot;

   public Vector3 GetCameraForward() => _playerFwdOnSurface;

   public Vector3 GetCameraRight() => _playerRightOnSurface;

   public Vector3 GetCameraUp() => _playerUpOnSurface;

   void IInitialize.OnDependenciesInjected()
   {
      EventBus.AddRefreshed(OnCameraControlChanged);

      ControlSettingsRequest3 changeControlTypeCommand = RequestFactory.Create<ControlSettingsRequest3>();
      changeControlTypeCommand.SetAnswer(
         new ServiceAnswer<ControlSettings>(OnControlSettingsChanged));
      changeControlTypeCommand.Execute();
   }

   void OnControlSettingsChanged(ControlSettings controlSettings)
   {
      // Camera control stays off until this answer arrives, so PhysicsTick does nothing before it.
      _isValid = controlSettings.controlType == ControlType.CameraControl;
      _verticalStrafing = controlSettings.verticalStrafing;
      _sidewaysDriving = controlSettings.sidewaysDriving;
      _tracksTurnOnSpot = controlSettings.tracksTurnOnSpot;
   }

   void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
   {
      // Removes the handler added in OnDependenciesInjected.
      EventBus.RemoveRefreshed(OnCameraControlChanged);
   }

   void OnCameraControlChanged(LoadRequest request)
   {
      int myUserIndex = request.Descriptor.ShotIndex;

      // The body and camera transforms are only set up for the local player's target while camera
      // control is on. A missing body turns camera control off.
      if (TargetFilter.IsLocalTarget(TargetType.Player, request.Id) &&
          _isValid)
      {
         Rigidbody playerBody = Targets.Get(TargetType.Player, myUserIndex);
         if (playerBody == null)
         {
            _isValid = false;
            return;
         }

         _extraTransform = playerBody.transform;
         _cameraTransform = Camera.main.transform;

         _isValid = true;
      }
   }

   void IPhysicallyTickable.PhysicsTick(float deltaSec)
   {
      if (_isValid && _cameraTransform != null)
      {
         _playerFwdOnSurface   = _cameraTransform.forward;
         _playerRightOnSurface = _cameraTransform.right;
         _playerUpOnSurface    = _cameraTransform.up;

         // Order matters: CalculateSlipDriftAngle reads _driftForward, which
         // CalculateRotationDifference writes this tick.
         CalculateRotationAngle();
         CalculateRotationDifference();
         CalculateSlipDriftAngle();

         // Stored after the calculations, so next tick's turn angle compares against this tick's
         // forward. Moving it above CalculateRotationAngle would make the angle always zero.
         _playerForwardOnSurface = _cameraTransform.forward;
      }
   }

   public void SetControlType(ControlType controlType)
   {
      // This does not set _cameraTransform, so ticks still wait for OnCameraControlChanged to
      // supply it.
      _isValid = controlType == ControlType.CameraControl;
   }

   public bool IsTurningOrStrafing()
   {
      // _rotationAngle from Vector3.Angle is never negative, so only the slip angle needs Abs. The
      // limit is 5 degrees for both.
      return _rotationAngle >= kMinAngle || Mathf.Abs(_slipAngle) > kMinAngle;
   }

   /// <summary>
   /// We get the horizontal angle the camera forward turned since the last physics frame,
   /// so the angle gets bigger as the player moves the mouse faster
   /// </summary>
   void CalculateRotationAngle()
   {
      Vector3 playerForwardComparer = _cameraTransform.forward;
      // Y is cleared on both vectors, so only horizontal turning counts. A camera looking straight
      // down flattens to zero and Vector3.Angle then returns 0.
      playerForwardComparer.y = 0;

      // get the direction stored last frame, remove its Y component
      Vector3 playerPreviousForward = _playerForwardOnSurface;
      playerPreviousForward.y = 0;

      _rotationAngle = Vector3.Angle(playerForwardComparer, playerPreviousForward);
   }

   /// <summary>
   /// The slip angle is the angle between the drift forward and the vehicle's forward.
   /// The sign of the cross product of the two vectors against the vehicle's up
   /// tells on which side the drift is
   /// </summary>
   void CalculateSlipDriftAngle()
   {
      Vector3 cameraTransformForward = _extraTransform.forward;

      _slipAngle = Vector3.Angle(_driftForward, cameraTransformForward);

      // calculate side of drift
      float slipAngleSign = Mathf.Sign(Vector3.Dot(_extraTransform.up, Vector3.Cross(_driftForward, cameraTransformForward)));

      _slipAngle *= slipAngleSign;

      // Euler x comes back in 0..360. Values above 180 are mapped into (-180, 180], so 350 becomes
      // -10 and looking up gives a negative pitch.
      _extraPitchDegrees = _cameraTransform.rotation.eulerAngles.x;
      if (_extraPitchDegrees > 180f)
         _extraPitchDegrees -= 360f;

      CalculateExtraPitch();
   }

   void CalculateExtraPitch()
   {
      // This is a difference of the forward Y components, each in -1..1, not an angle. For
      // example, 0.5 - 0.1 gives 0.4.
      _extraPitchDifference = _cameraTransform.forward.y - _extraTransform.forward.y;
   }

   /// <summary>
   /// The drift forward is the camera's horizontal forward, tilted by the inclination
   /// of the vehicle's surface and projected onto that surface.
   /// The drift right is its perpendicular on the surface
   /// </summary>
   void CalculateRotationDifference()
   {
      Vector3 inputDirection = _cameraTransform.forward;
      Vector3 surfaceUp = _extraTransform.up;

      // Project the camera's forward direction onto the horizontal plane (i.e. remove the Y component)
      Vector3 horizontalForwardProjection = Vector3.ProjectOnPlane(inputDirection, Vector3.up);

      // Create a rotation that is 90' along the Y
      Quaternion rotationCorrection = Quaternion.identity;
      rotationCorrection.eulerAngles = new Vector3(0f, 90f, 0f);

      // Rotate our horizontal forward vector by 90' to get our
      // horizontal right vector
      Vector3 horizontalRightProjection = rotationCorrection * horizontalForwardProjection;

      // Get the angle between our surface's normal and the global up
      // this is how much we have to rotate the forward vector
      float surfaceInclinationAngle = Vector3.Angle(surfaceUp, Vector3.up);

      // we get the cross product of surface normal and up
      Vector3 axis = Vector3.Cross(surfaceUp, Vector3.up);

      // check how much the axis and the horizontal right point in the same way
      // this will allow us to set in which direction it should go toward
      float vectorsDirectionCorrection = Vector3.Dot(axis.normalized, horizontalRightProjection.normalized);

      // if the surface is almost flat, we force it to be one or the other
      if (axis.magnitude < 0.01) vectorsDirectionCorrection = Mathf.Sign(vectorsDirectionCorrection);

      // we want the opposite way
      surfaceInclinationAngle *= -vectorsDirectionCorrection;

      rotationCorrection = Quaternion.AngleAxis(surfaceInclinationAngle, horizontalRightProjection);
      _driftForward = rotationCorrection * horizontalForwardProjection;
      // Flattening onto the surface removes whatever tilt the rotation left along the surface
      // normal, so drift forward always lies on the driving surface. Normalize gives it unit
      // length.
      _driftForward = Vector3.ProjectOnPlane(_driftForward, surfaceUp);
      _driftForward.Normalize();

      rotationCorrection = Quaternion.AngleAxis(90f, surfaceUp);
      _driftRight = rotationCorrection * _driftForward;

      Debug.DrawLine(_extraTransform.position, _extraTransform.position + _driftForward * 200f, Color.white);
   }

   public bool IsPitchAbove(float threshold)
   {
      // The threshold scales the 5 degree limit, so a threshold of 2 needs more than 10 degrees of
      // slip.
      return Mathf.Abs(_slipAngle) > kMinAngle * threshold;
   }

   public bool IsAngleAbove(float vertical, float horizontal)
   {
      return Mathf.Abs(vertical) > kMinAngle * horizontal;
   }

   public bool IsHeadingAboveThreshold()
   {
      return Mathf.Abs(_rotationAngle) > kMinAngle;
   }

   public float GetPitchRatio()
   {
      // 1 at 5 degrees of slip and 2 at 10. The slip side is dropped.
      return Mathf.Abs(_slipAngle) / kMinAngle;
   }
}
