/*
 * Holds machine input, two fire values and digital and analog Vector4s, with dispatchers for fire
 * and zoom presses.
 */
using Svelto.ECS.Legacy;
using UnityEngine;

interface AnalogInputSource
{
    MachineInputData machineInput { get; set; }

    float fire1 { get; set; }

    float fire2 { get; set; }

    Vector4 digitalInput { get; set; }

    Vector4 analogInput { get; set; }

    Dispatcher<AnalogInputSource, int> firePressed { get; }

    Dispatcher<int> zoomPressed { get; }
}
