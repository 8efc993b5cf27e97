/// <summary>
/// Reads and writes a single active flag through a getter and setter.
/// </summary>
interface IActiveFlag
{
    bool GetIsActive();
    void SetIsActive( bool isActive );
}
