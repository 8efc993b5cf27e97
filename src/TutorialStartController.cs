using UnityEngine;

/// <summary>
/// The tutorial's starter on the login screen. The login screen holds it in its scene and calls
/// nothing on it.
/// </summary>
internal sealed class TutorialStartController : MonoBehaviour
{
}
