// Stand-in for NGUI's UIFont: a font reference that labels share, pointing at the engine's font.
using UnityEngine;

public class UIFont : MonoBehaviour
{
    public Font dynamicFont;
}
