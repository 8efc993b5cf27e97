using UnityEngine;

/// <summary>
/// Sits on the robot that the garage tutorial shows. The tutorial's rebuild step shows every part
/// of it again, those that the player took off included.
/// </summary>
internal sealed class TutorialRobotRebuilder : MonoBehaviour
{
	private static TutorialRobotRebuilder instance;

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public static void RebuildRobot()
	{
		if (instance == null)
		{
			return;
		}
		foreach (Transform part in instance.transform)
		{
			part.gameObject.SetActive(true);
		}
	}
}
