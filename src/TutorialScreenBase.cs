using UnityEngine;

/// <summary>
/// Base of the tutorial screens: the screen's root behaviour that a tutorial component is handed
/// (SetScreen/SetTutorialScreen) and whose state machines it starts.
/// </summary>
public abstract class TutorialScreenBase : MonoBehaviour
{
}
