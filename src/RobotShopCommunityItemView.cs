using UnityEngine;

/// <summary>
/// The robot shop's tile of one community robot; the robot's state keeps the tile that shows it.
/// </summary>
internal sealed class RobotShopCommunityItemView : MonoBehaviour
{
}
