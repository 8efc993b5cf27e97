// Stand-in for Steamworks' SteamCore: the component that keeps Steam's callbacks running each frame; with no Steam here it has nothing to run.
using UnityEngine;

namespace Steamworks
{
    public class SteamCore : MonoBehaviour
    {
    }
}
