/*
 * Unity click handler that selects a cube type only while stock remains. If the injected config
 * reports a capacity above zero, it sets the cube on the injected registry and bubbles the cube up
 * the transform hierarchy. Otherwise it plays an error sound.
 */
using Fabric;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

sealed class SetCurrentCubeTypeCommand : MonoBehaviour
{
    private BubbleSignal<IChainRoot> _bubbleSignal;

    public CubeTypeID cube;

    [Inject]
    internal CubeColorUpdaterRegistry selectedCube { private get; set; }
    [Inject]
    internal AppConfig inventory { private get; set; }

    private void Awake()
    {
        // The signal is built in Awake, so it is ready before any click arrives.
        _bubbleSignal = new BubbleSignal<IChainRoot>(this.transform);
    }

    private void OnClick()
    {
        // Clicks do nothing until injection has set selectedCube.
        if (this.selectedCube != null)
        {
            if (inventory.GetCubeCapacity(cube) > 0)
            {
                this.selectedCube.SetCubeType(cube);
                _bubbleSignal.Dispatch(cube);
            }
            else
            {
                EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonError));
            }
        }
    }
}
