/*
 * Svelto legacy component that adds a single StopAudio operation.
 */
using Svelto.ES.Legacy;

internal interface AudioComponent2 : IComponent
{
    void StopAudio();
}
