/*
 * Component that gives a fade-away speed and holds a settable current alpha.
 */
using Svelto.ES.Legacy;

internal interface TooltipAlphaComponent : IComponent
{
    float GetFadeAwaySpeed();
    float GetCurrentAlpha();
    void SetCurrentAlpha(float alpha);
}
