/*
 * Each frame keeps the object facing along its local forward direction while turning its up vector
 * toward the main camera, which is cached on enable.
 */
using UnityEngine;

internal class RotateTowardsCamera : MonoBehaviour 
{
	public Vector3 localForward = Vector3.forward;
	private Transform _t;
	private Transform _mainCamera;
    
    private void Awake()
    {
        _t = transform;
    }
    
    private void OnEnable()
    {
        _mainCamera = Camera.main.transform;
    }
    
    private void Update()
    {
        Vector3 position = _t.position;
        Vector3 target = position + (_t.rotation * localForward);
        var up = _mainCamera.position - position;
        _t.LookAt(target, up);
    }
}
