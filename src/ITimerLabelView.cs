/*
 * Sets a timer label with visibility and plays or stops auto-regen animations.
 */
using Svelto.ES.Legacy;

interface ITimerLabelView : IComponent
{
    void SetTimerLabel( int time, bool visible );
    void PlayFirstAutoRegenAnimation();
    void PlaySecondAutoRegenAnimation();
    void StopSecondAutoRegenAnimation();
}
