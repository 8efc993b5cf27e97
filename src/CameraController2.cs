using UnityEngine;

/// <summary>
/// The holder of the free-look camera. A teleport turns free look off, fades the camera out and
/// sends the holder to a new position, where the camera returns over the fade time. It holds the
/// camera's entity (ComponentEntityDescriptor), made of the components on its object.
/// </summary>
public sealed class CameraController2 : MonoBehaviour, Svelto.ECS.IEntityDescriptorHolder
{
	Svelto.ECS.EntityDescriptor Svelto.ECS.IEntityDescriptorHolder.BuildDescriptorType(object[] a)
	{
		return new ComponentEntityDescriptor(gameObject.GetComponents<MonoBehaviour>());
	}

	private bool _isFreeLookEnabled = true;
	private bool _isCameraFadeOut;
	private float _cameraFadeTime;
	private bool _isReturnCameraActive;
	private Vector3 _returnPosition;

	public Vector3 GetCameraForwardDir()
	{
		return transform.forward;
	}

	public void SetIsFreeLookEnabled(bool enabled)
	{
		_isFreeLookEnabled = enabled;
	}

	public void SetIsCameraFadeOut(bool fadeOut)
	{
		_isCameraFadeOut = fadeOut;
	}

	public void SetCameraFadeTime(float time)
	{
		_cameraFadeTime = time;
	}

	/// <summary>
	/// The camera is returning until the holder reaches this position.
	/// </summary>
	public void SetReturnCameraHolderPosition(Vector3 position)
	{
		_returnPosition = position;
		_isReturnCameraActive = true;
	}

	public bool GetIsReturnCameraActive()
	{
		return _isReturnCameraActive;
	}

	/// <summary>
	/// Moves the holder to the return position over the fade time; once there, the fade ends and
	/// free look comes back.
	/// </summary>
	void LateUpdate()
	{
		if (!_isReturnCameraActive)
		{
			return;
		}

		if (_cameraFadeTime <= 0f)
		{
			transform.position = _returnPosition;
		}
		else
		{
			float speed = Vector3.Distance(transform.position, _returnPosition) / _cameraFadeTime;
			transform.position = Vector3.MoveTowards(transform.position, _returnPosition, speed * Time.deltaTime);
			_cameraFadeTime -= Time.deltaTime;
		}

		if (transform.position == _returnPosition)
		{
			_isReturnCameraActive = false;
			_isCameraFadeOut = false;
			_isFreeLookEnabled = true;
		}
	}
}
