using UnityEngine;

/// <summary>
/// An arrow of the HUD that points at where damage came from; the arrows are pooled.
/// </summary>
internal sealed class DamageIndicatorArrow : MonoBehaviour
{
}
