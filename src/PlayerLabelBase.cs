using System.Collections;
using UnityEngine;

/// <summary>
/// Writes the name of the player that owns a robot on the robot's label.
/// </summary>
internal interface PlayerLabelBase
{
	IEnumerator UpdateLabelRoutine(GameObject target, UILabel targetNameLabel);
}
