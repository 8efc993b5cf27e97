using UnityEngine;

/// <summary>
/// The view where the player filters the game modes to choose from; the game modes are loaded
/// when it is shown.
/// </summary>
internal sealed class GameModeChoiceFilterView : MonoBehaviour
{
}
