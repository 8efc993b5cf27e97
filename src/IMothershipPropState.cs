/*
 * Reads active state and category, writes an enabled flag, and takes a prop activator.
 */
using Mothership;

interface IMothershipPropState
{
    bool GetIsActive();
    ScreenResult GetCategory();
    bool GetIsEnabled();
    void SetIsEnabled( bool isEnabled );
    void SetActivator( MothershipPropActivator activator );
}
