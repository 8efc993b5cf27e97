/// <summary>
/// Flag component of a lobby player node, served by ThreeFlagsComponent.
/// </summary>
internal interface IThreeFlagsComponent
{
    bool GetFlagOne();
    bool GetFlagTwo();
    bool GetFlagThree();
}
