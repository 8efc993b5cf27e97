using UnityEngine;

/// <summary>
/// The view of one community robot in the shop, as CommunityItemState holds it.
/// </summary>
internal sealed class RobotShopCommunityItemView : MonoBehaviour
{
}
