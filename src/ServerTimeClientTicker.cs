/*
 * Advances the injected time feed each frame by the elapsed frame time.
 */
using Svelto.IoC;
using UnityEngine;

internal sealed class ServerTimeClientTicker : MonoBehaviour
{
    [Inject]
    public InputFeed serverTime
    { private get; set; }

    private void Update()
    {
        serverTime.SetTime(serverTime.GetTime() + Time.deltaTime);
    }
}
