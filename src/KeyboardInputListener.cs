using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hears the keys pressed in each frame, each with whether it is down.
/// </summary>
internal interface KeyboardInputListener
{
	void OnKeysPressed(Dictionary<KeyCode, bool> keys);
}
